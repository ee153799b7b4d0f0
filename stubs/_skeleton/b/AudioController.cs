using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public class AudioController : MonoBehaviour
{
    public static Group GetGroup(string name) => throw null;
    public static void Play(string name, AudioClip clip, float volume, bool loop) { }
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public class Group
    {
        public int SoundsCount { get; set; }
    }
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public class Sound
    {
        public float volume;
    }
}
