// Stand-in for the Unity engine: ParticleSystem (no particles; playing for main.duration seconds of Time.time, or until Stop when main.loop).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        float _duration = 5f, _sizeMultiplier = 1f, _start;
        /// <summary>
        /// _playing starts false, so a system here plays only once Play is called; in Unity,
        /// playOnAwake is on by default.
        /// </summary>
        bool _loop = true, _playing;
        MinMaxGradient _startColor = Color.white;
        MinMaxCurve _rate = 10f;

        /// <summary>
        /// Turns false right at duration when not looping; Unity stays playing until the last
        /// particles die.
        /// </summary>
        public bool isPlaying => _playing && (_loop || Time.time - _start < _duration);
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
                if (!ps.isPlaying) { ps._playing = true; ps._start = Time.time; }
        }

        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) ps._playing = false;
        }

        // Modules are views on their system, as in Unity: setting a copy's property sets the system's.
        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public float duration { get => _ps._duration; set => _ps._duration = value; }
            public bool loop { get => _ps._loop; set => _ps._loop = value; }
            public MinMaxGradient startColor { get => _ps._startColor; set => _ps._startColor = value; }
            public float startSizeMultiplier { get => _ps._sizeMultiplier; set => _ps._sizeMultiplier = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem _ps;
            internal EmissionModule(ParticleSystem ps) { _ps = ps; }
            public MinMaxCurve rateOverTime { get => _ps._rate; set => _ps._rate = value; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
