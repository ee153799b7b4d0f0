// Stand-in for the studio's app framework: the full-screen fader (no pixels; alpha is what a renderer would draw).
using System;
using Mage.Effects;
using UnityEngine;

public static class GUIScreenFader
{
    public static event Action<string> fadeEnded;

    internal static void Raise(string what) => fadeEnded?.Invoke(what);
}

// FadeIn darkens (alpha 0 -> 1) over the settings' effect.fading.fadingTime (default 0.5 s) on the frame loop, then
// raises GUIScreenFader.fadeEnded("in"); FadeOut clears and raises "out"; FadeInImmediately jumps to dark, no event.
public class GUIScreenFaderController : GlobalSingletonBehaviour<GUIScreenFaderController>
{
    public float alpha;
    float _target;
    string _pending;

    public void FadeIn() => Begin(1f, "in");
    public void FadeOut() => Begin(0f, "out");

    public void FadeInImmediately()
    {
        alpha = 1f;
        _pending = null;
    }

    void Begin(float target, string what)
    {
        _target = target;
        _pending = what;
    }

    void Update()
    {
        if (_pending == null) return;
        float time = (MgSettings.Get("effect", "fading") as FadingParams)?.fadingTime ?? 0.5f;
        float step = time > 0f ? Time.deltaTime / time : 1f;
        alpha = Math.Abs(_target - alpha) <= step ? _target : alpha + Math.Sign(_target - alpha) * step;
        if (alpha != _target) return;
        var what = _pending;
        _pending = null;
        GUIScreenFader.Raise(what);
    }
}
