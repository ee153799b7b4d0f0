using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public sealed class Animation : Behaviour, IEnumerable
    {
        public void AddClip(AnimationClip clip, string newName) { }
        public int GetClipCount() => throw null;
        public IEnumerator GetEnumerator() => throw null;
        public bool IsPlaying(string name) => throw null;
        public bool Play() => throw null;
        public bool Play(string animation) => throw null;
        public void RemoveClip(AnimationClip clip) { }
        public void RemoveClip(string clipName) { }
        public void Sample() { }
        public void Stop() { }
        public AnimationClip clip { get; set; }
        public bool isPlaying { get; set; }
        public AnimationState this[string name] { get => throw null; set { } }
    }
}
