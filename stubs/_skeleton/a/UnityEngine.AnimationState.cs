using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public sealed class AnimationState 
    {
        public AnimationClip clip { get; set; }
        public bool enabled { get; set; }
        public float length { get; set; }
        public string name { get; set; }
        public float normalizedTime { get; set; }
        public static bool operator !=(AnimationState a, AnimationState b) => throw null;
        public static bool operator ==(AnimationState a, AnimationState b) => throw null;
        public float speed { get; set; }
        public float time { get; set; }
    }
}
