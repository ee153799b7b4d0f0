using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class ScenarioUtils
{
    public static void PlaySound(AudioClip clip) { }
    public static void PlaySound(AudioClip clip, float volume) { }
    public static void PlaySound(string name, float volume) { }
    public static void PlayWithSound(GameObject obj, string anim) { }
}
