// Stand-in for the studio's app framework: device bridge (SysUtilsProxy), remote settings and analytics wrappers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Analytics;

public static class SysUtilsProxy
{
    // Host-facing: apps (their url schemes / ids) the device has installed; none by default.
    public static readonly List<string> installedApps = new List<string>();
    // Host-facing: every app and store link opened, in order.
    public static readonly List<string> openedUrls = new List<string>();
    // Host-facing device characteristics.
    public static bool isTV { get; set; }
    public static int apiLevel { get; set; } = 28;
    public static float screenDpi { get; set; } = 264f;

    static SysUtilsProxy() { EngineHost.Resetting += Reset; }

    // Diagonal in inches from the screen's pixels and dpi.
    public static float screenSize => (float)Math.Sqrt((double)Screen.width * Screen.width + (double)Screen.height * Screen.height) / screenDpi;

    public static bool AppIsInstalled(string url) => !string.IsNullOrEmpty(url) && installedApps.Contains(url);

    public static void OpenApp(string url, bool b)
    {
        openedUrls.Add(url);
        Debug.Log("SysUtilsProxy.OpenApp: " + url);
    }

    internal static void OpenUrl(string url)
    {
        openedUrls.Add(url);
        Debug.Log("SysUtilsProxy.OpenUrl: " + url);
    }

    internal static void Reset()
    {
        installedApps.Clear();
        openedUrls.Clear();
        isTV = false;
        apiLevel = 28;
        screenDpi = 264f;
    }
}

// Reads the local remote settings file (env GAME_REMOTE_SETTINGS, default <persistentDataPath>/remote-settings.json,
// a flat JSON object) on every call.
public static class RemoteSettingsWrapper
{
    static JToken Value(string key)
    {
        var path = Environment.GetEnvironmentVariable("GAME_REMOTE_SETTINGS");
        if (string.IsNullOrEmpty(path)) path = Path.Combine(Application.persistentDataPath, "remote-settings.json");
        if (string.IsNullOrEmpty(key) || !File.Exists(path)) return null;
        try { return JObject.Parse(File.ReadAllText(path))[key]; }
        catch (Exception e) { Debug.LogWarning("RemoteSettingsWrapper: " + e.Message); return null; }
    }

    // "<key>_<platform>" when the remote settings hold it, else key.
    public static string GetPlatformDependantKey(string key)
    {
        var pk = key + "_" + MgUnityHelper.platform.ConvertToString();
        return Value(pk) != null ? pk : key;
    }

    // The remote value of key is either a JSON object or a string "name=value;name=value"; returns the values
    // of names in order, "" where missing.
    public static string[] ParseRemoteSettingsString(string key, string[] names)
    {
        var found = new Dictionary<string, string>();
        var v = Value(key);
        if (v is JObject o)
            foreach (var p in o.Properties()) found[p.Name] = p.Value.Type == JTokenType.Null ? "" : p.Value.ToString();
        else if (v != null)
            foreach (var pair in v.ToString().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                if (i > 0) found[pair.Substring(0, i).Trim()] = pair.Substring(i + 1).Trim();
            }
        return names.Select(n => found.TryGetValue(n, out var s) ? s : "").ToArray();
    }
}

public static class UnityAnalyticsWrapper
{
    // One engine analytics event named category with { action: label }.
    public static void SendEvent(string category, string action, string label, bool log)
    {
        Analytics.CustomEvent(category, new Dictionary<string, object> { { action, label } });
        if (log) Debug.Log("UnityAnalyticsWrapper: " + category + " " + action + " " + label);
    }
}

internal static class MessengerSend
{
    internal static void Broadcast<T>(string name, T a) => Messenger.Broadcast(name, a);

    internal static void Broadcast<T, U>(string name, T a, U b)
    {
        if (Messenger.eventTable.TryGetValue(name, out var d)) (d as Callback<T, U>)?.Invoke(a, b);
    }
}
