using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public sealed class ParticleSystem : Component
    {
        public void Play() { }
        public void Play(bool withChildren) { }
        public void Stop() { }
        public void Stop(bool withChildren) { }
        public EmissionModule emission { get; set; }
        public bool isPlaying { get; set; }
        public MainModule main { get; set; }
        // SKELETON (throwaway, generated from gaps.md; replace with the real code)
        public struct EmissionModule
        {
            public MinMaxCurve rateOverTime { get; set; }
        }
        // SKELETON (throwaway, generated from gaps.md; replace with the real code)
        public struct MainModule
        {
            public MinMaxGradient startColor { get; set; }
            public float startSizeMultiplier { get; set; }
        }
        // SKELETON (throwaway, generated from gaps.md; replace with the real code)
        public struct MinMaxCurve
        {
            public static implicit operator ParticleSystem.MinMaxCurve(float v) => throw null;
        }
        // SKELETON (throwaway, generated from gaps.md; replace with the real code)
        public struct MinMaxGradient
        {
            public static implicit operator ParticleSystem.MinMaxGradient(Color v) => throw null;
        }
    }
}
