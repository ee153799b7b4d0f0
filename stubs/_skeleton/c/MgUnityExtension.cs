using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class MgUnityExtension
{
    public static string AddTime(string s) => throw null;
    public static MageAppStore AutoDetect(this MageAppStore v) => throw null;
    public static string ConvertToString(this MageAppStore v) => throw null;
    public static string ConvertToString(this MageAppType v) => throw null;
    public static string ConvertToString(this MageAppUILang v) => throw null;
    public static string ConvertToString(this MageAppPlatform v) => throw null;
    public static Dictionary<TKey, TValue> DefValueForEnumKey<TKey, TValue>(this Dictionary<TKey, TValue> d, TValue v, bool b) => throw null;
    public static MageAppAspectRatio GetAspectRatio(this Camera c) => throw null;
    public static TValue SafeGet<TKey, TValue>(this Dictionary<TKey, TValue> d, TKey key, TValue def) => throw null;
    public static TValue SafeGetByDefKey<TKey, TValue>(this Dictionary<TKey, TValue> d, TKey key, TKey defKey) => throw null;
    public static void SafeSet<TKey, TValue>(this Dictionary<TKey, TValue> d, TKey key, TValue value) { }
    public static string ToUnityAnalytics(this string s) => throw null;
}
