// Stand-in for the Unity engine: legacy Animation, AnimationClip and AnimationState (clips have a name and a length, no curves; play state computed from Time.time).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; private set; }
    }

    // [Serializable] so that Instantiate gives the copy its own states.
    [Serializable]
    public sealed class AnimationState
    {
        float _speed = 1f, _time, _at;   // _time is the state time at Time.time == _at
        bool _on;

        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float length => clip != null ? clip.length : 0f;

        float Now() => _on ? Math.Clamp(_time + (Time.time - _at) * _speed, 0f, length) : _time;
        void Rebase() { _time = Now(); _at = Time.time; }
        // Ended states hold their last frame (normalizedTime 1, or 0 when played backwards).
        bool Ended(float t) => _speed > 0f ? t >= length : _speed < 0f && t <= 0f;
        internal bool AtEnd => _speed < 0f ? Now() <= 0f : Now() >= length;

        public float speed { get => _speed; set { Rebase(); _speed = value; } }
        public float time { get => Now(); set { _time = value; _at = Time.time; } }
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
        public bool enabled { get => _on && !Ended(Now()); set { Rebase(); _on = value; } }

        internal void Rewind() => time = _speed < 0f ? length : 0f;
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> _states = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public AnimationState this[string name] => _states.Find(s => s.name == name);
        public bool isPlaying => _states.Exists(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled ?? false;
        public int GetClipCount() => _states.Count;
        public IEnumerator GetEnumerator() => _states.ToArray().GetEnumerator();

        public void AddClip(AnimationClip clip, string newName)
        {
            var s = this[newName];
            if (s == null) _states.Add(s = new AnimationState { name = newName });
            s.clip = clip;
        }

        public void RemoveClip(AnimationClip clip) => _states.RemoveAll(s => s.clip == clip);
        public void RemoveClip(string clipName) => _states.RemoveAll(s => s.name == clipName);

        // Plays the default clip (added as a state of its own name if missing).
        public bool Play()
        {
            if (clip == null) return false;
            if (this[clip.name] == null) AddClip(clip, clip.name);
            return Play(clip.name);
        }

        // Stops the other states; a state not playing starts where it stands, or from its start if it stands at its end.
        public bool Play(string animation)
        {
            var s = this[animation];
            if (s == null) return false;
            foreach (var o in _states) if (o != s && o.enabled) { o.enabled = false; o.time = 0f; }
            if (!s.enabled)
            {
                if (s.AtEnd) s.Rewind();
                s.enabled = true;
            }
            return true;
        }

        public void Stop()
        {
            foreach (var s in _states) { s.enabled = false; s.time = 0f; }
        }

        // Clips carry no curves here, so sampling the enabled states has nothing to write.
        public void Sample() { }
    }
}
