using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class Audio
{
    public static AudioController.Sound FindSound(string name) => throw null;
    public static string GroupName_Voice;
    public static void PlaySound(AudioClip clip, float a, float b, bool loop, bool isMusic, float? delay, string group) { }
}
