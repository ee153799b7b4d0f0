// Stand-in for the Unity engine: AudioClip (a name and a length, no samples) and AudioSource (plays for the clip's length as Time.time advances; no sound).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }
        public float length { get; private set; }
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip _clip;
        float _volume = 1f, _start;
        bool _playing;

        public float volume { get => _volume; set => _volume = Math.Clamp(value, 0f, 1f); }
        // A new clip stops the one playing.
        public AudioClip clip { get => _clip; set { if (value != _clip) _playing = false; _clip = value; } }
        public bool isPlaying => _playing && enabled && _clip != null && Time.time - _start < _clip.length;

        public void Play() { _playing = true; _start = Time.time; }
        public void Stop() => _playing = false;
    }
}
