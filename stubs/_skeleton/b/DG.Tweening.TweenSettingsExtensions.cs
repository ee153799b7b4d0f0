using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
namespace DG.Tweening
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween => throw null;
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween => throw null;
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween => throw null;
    }
}
