using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public sealed class AudioSource : Behaviour
    {
        public void Play() { }
        public void Stop() { }
        public AudioClip clip { get; set; }
        public bool isPlaying { get; set; }
        public float volume { get; set; }
    }
}
