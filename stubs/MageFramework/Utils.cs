// Stand-in for the studio's app framework: helper classes (extensions, version codes, coroutine and enum helpers, click sound).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class MgUnityExtension
{
    public static TValue SafeGet<TKey, TValue>(this Dictionary<TKey, TValue> d, TKey key, TValue def)
    {
        return d != null && key != null && d.TryGetValue(key, out var v) ? v : def;
    }

    public static void SafeSet<TKey, TValue>(this Dictionary<TKey, TValue> d, TKey key, TValue value)
    {
        if (d != null && key != null) d[key] = value;
    }

    // The value of key, else of defKey, else default.
    public static TValue SafeGetByDefKey<TKey, TValue>(this Dictionary<TKey, TValue> d, TKey key, TKey defKey)
    {
        return d.SafeGet(key, d.SafeGet(defKey, default(TValue)));
    }

    // Gives every value of the enum TKey an entry v; existing entries are replaced only when overwrite.
    public static Dictionary<TKey, TValue> DefValueForEnumKey<TKey, TValue>(this Dictionary<TKey, TValue> d, TValue v, bool overwrite)
    {
        foreach (TKey k in Enum.GetValues(typeof(TKey)))
            if (overwrite || !d.ContainsKey(k)) d[k] = v;
        return d;
    }

    public static string ConvertToString(this MageAppStore v) => v.ToString();
    public static string ConvertToString(this MageAppType v) => v.ToString();
    public static string ConvertToString(this MageAppUILang v) => v.ToString();
    public static string ConvertToString(this MageAppPlatform v) => v.ToString();

    // std means the store of the running platform; a named store stays as it is.
    public static MageAppStore AutoDetect(this MageAppStore v)
    {
        if (v != MageAppStore.std) return v;
        switch (MgUnityHelper.platform)
        {
            case MageAppPlatform.android: return MageAppStore.google;
            case MageAppPlatform.ios:
            case MageAppPlatform.osx: return MageAppStore.apple;
            default: return MageAppStore.std;
        }
    }

    // Letters, digits, '_', '-' and '.' kept, anything else becomes '_'.
    public static string ToUnityAnalytics(this string s)
    {
        if (string.IsNullOrEmpty(s)) return s;
        var sb = new StringBuilder(s.Length);
        foreach (var c in s) sb.Append(char.IsLetterOrDigit(c) || c == '_' || c == '-' || c == '.' ? c : '_');
        return sb.ToString();
    }

    public static MageAppAspectRatio GetAspectRatio(this Camera c) => AspectOf(c.aspect);

    // Nearest named ratio (landscape width / height) within 0.03, else AspectOthers.
    internal static MageAppAspectRatio AspectOf(float ratio)
    {
        if (ratio > 0f && ratio < 1f) ratio = 1f / ratio;
        var named = new[] { (MageAppAspectRatio.Aspect4by3, 4f / 3f), (MageAppAspectRatio.Aspect3by2, 1.5f),
            (MageAppAspectRatio.Aspect16by10, 1.6f), (MageAppAspectRatio.Aspect16by9, 16f / 9f), (MageAppAspectRatio.Aspect19by9, 19f / 9f) };
        foreach (var (a, r) in named)
            if (Math.Abs(ratio - r) < 0.03f) return a;
        return MageAppAspectRatio.AspectOthers;
    }

    // Prefixes a log line with the game time.
    public static string AddTime(string s) => "[" + Time.time.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + "] " + s;
}

public static class MgCommonUtils
{
    // "1.2" -> 1.2.0.0; missing or unreadable parts count as 0.
    public static Version GetAppVersion(string ver)
    {
        var n = new int[4];
        var parts = (ver ?? string.Empty).Split('.');
        for (int i = 0; i < 4 && i < parts.Length; i++)
            int.TryParse(parts[i].Trim(), out n[i]);
        return new Version(n[0], n[1], n[2], n[3]);
    }

    // 1.2.3.4 -> 1020304 (major * 1000000 + minor * 10000 + build * 100 + revision).
    public static int GetAppBundleCode(Version v) => v.Major * 1000000 + v.Minor * 10000 + Math.Max(v.Build, 0) * 100 + Math.Max(v.Revision, 0);

    // Asset bundles follow major.minor.build only: 1.2.3.4 -> 10203.
    public static int GetAssetBundleCode(Version v) => v.Major * 10000 + v.Minor * 100 + Math.Max(v.Build, 0);

    public static string GetAppStoreUriWithoutRef(string appId)
    {
        switch (MageAppStore.std.AutoDetect())
        {
            case MageAppStore.apple: return "https://itunes.apple.com/app/id" + appId;
            case MageAppStore.amazon: return "https://www.amazon.com/gp/mas/dl/android?p=" + appId;
            default: return "https://play.google.com/store/apps/details?id=" + appId;
        }
    }
}

public static class MgCoroutineHelper
{
    public static IEnumerator WaitThenCallback(float time, Action callback)
    {
        yield return new WaitForSeconds(time);
        callback?.Invoke();
    }
}

public static class CoroutineHandler
{
    public static IEnumerator WaitForANumberOfFrames(int frames, Action callback)
    {
        for (int i = 0; i < frames; i++) yield return null;
        callback?.Invoke();
    }
}

public static class EnumTools
{
    public static string GetName<T>(T value) => value.ToString();

    // Throws on a name the enum does not have.
    public static T Parse<T>(string s) => (T)Enum.Parse(typeof(T), s);
}

public static class MgAudioHelper
{
    static AudioSource _source;

    // Plays the settings' click sound (AppSettings ui.uriClick, a Resources path) on a kept audio object; no clip, no sound.
    public static void Click()
    {
        var path = MgSettings.Get("ui", "uriClick") as string ?? "UI/Sounds/SingleClick";
        var clip = Resources.Load<AudioClip>(path);
        if (clip == null) return;
        if (_source == null)
        {
            var go = new GameObject("MgAudioHelper");
            Object.DontDestroyOnLoad(go);
            _source = go.AddComponent<AudioSource>();
        }
        _source.clip = clip;
        _source.Play();
    }
}

// Reads the game's AppSettings (src, loaded by the game itself) by member names, e.g. ("ui", "uriClick");
// null when the type, the instance or a member on the way is missing.
internal static class MgSettings
{
    static Type _type;

    internal static object Get(params string[] path)
    {
        try
        {
            _type = _type ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("AppSettings")).FirstOrDefault(t => t != null);
            object o = _type?.GetProperty("instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
            foreach (var name in path)
            {
                if (o == null) return null;
                const BindingFlags f = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
                var t = o.GetType();
                var fi = t.GetField(name, f);
                o = fi != null ? fi.GetValue(o) : t.GetProperty(name, f)?.GetValue(o);
            }
            return o;
        }
        catch (Exception)
        {
            return null;
        }
    }
}
