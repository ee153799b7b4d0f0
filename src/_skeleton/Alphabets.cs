using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class Alphabets
{
    public static string CurrentLangPersWithNextPersPhrase { get; set; }
    public static string GetHintVoiceoverName() => throw null;
    public static int GetLetterAudioIntroIndex(int i) => throw null;
    public static Vector3 GetLetterLangScale(int i) => throw null;
    public static string GetLetterName(int i) => throw null;
    public static string GetPersAudioPrefix(int i) => throw null;
    public static string GetPersPrefabName(int i) => throw null;
    public static string TryToGetUniversalLetter(int i) => throw null;
}
