// Stand-in for the DOTween plug-in (DG.Tweening): float tweens advanced each frame by a kept hidden MonoBehaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    // Unset (a field's default) means DOTween's default ease, OutQuad. OutBack is the ease the start screen's
    // easeValue default (1.7, the Back overshoot) is made for.
    public enum Ease { Unset, Linear, OutBack, InOutBack }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed, overshoot = 1.70158f;
        internal Ease ease = Ease.Unset;
        internal TweenCallback onUpdate, onComplete;
        internal bool active = true, started;

        internal abstract void Startup();
        internal abstract void Apply(float easedPosition);

        // Advances by dt; true when the tween has ended (completed or its target destroyed).
        internal bool Step(float dt)
        {
            if (target is UnityEngine.Object o && o == null) { active = false; return true; }
            if (!started) { started = true; Startup(); }
            elapsed = Math.Min(elapsed + dt, duration);
            bool done = elapsed >= duration;
            Apply(Evaluate(ease, done ? 1f : elapsed / duration, overshoot));
            onUpdate?.Invoke();
            if (done) { active = false; onComplete?.Invoke(); }
            return done;
        }

        internal static float Evaluate(Ease ease, float t, float s)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InOutBack:
                    s *= 1.525f; t *= 2;
                    if (t < 1) return 0.5f * (t * t * ((s + 1) * t - s));
                    t -= 2; return 0.5f * (t * t * ((s + 1) * t + s) + 2);
                default: return -t * (t - 2);   // OutQuad
            }
        }
    }

    public abstract class Tweener : Tween { }

    sealed class FloatTweener : Tweener
    {
        readonly Func<float> getter; readonly Action<float> setter; readonly float endValue; float startValue;
        internal FloatTweener(object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration;
        }
        internal override void Startup() => startValue = getter();
        internal override void Apply(float p) => setter(startValue + (endValue - startValue) * p);
    }

    // The hidden object whose Update runs every live tween.
    sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Advance(Time.deltaTime);
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        static DOTween() { EngineHost.Resetting += () => tweens.Clear(); }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(tween);
            return tween;
        }

        internal static void Advance(float dt)
        {
            foreach (var t in tweens.ToArray())
                if (t.active) t.Step(dt);
            tweens.RemoveAll(t => !t.active);
        }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, target)) continue;
                n++;
                if (complete) t.Step(t.duration);
                t.active = false;
            }
            tweens.RemoveAll(t => !t.active);
            return n;
        }

        /// <summary>
        /// In this stub, alsoCheckIfIsPlaying is ignored, and only an active tween whose target is
        /// this same object counts. DOTween also matches a tween by its id, and with
        /// alsoCheckIfIsPlaying true it leaves out paused tweens.
        /// </summary>
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false) => tweens.Exists(t => t.active && ReferenceEquals(t.target, targetOrId));
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            DOTween.Add(new FloatTweener(target, () => target.anchoredPosition.y, y =>
            {
                var p = target.anchoredPosition; p.y = snapping ? (float)Math.Round(y) : y; target.anchoredPosition = p;
            }, endValue, duration));
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.ease = ease; t.overshoot = overshoot; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
