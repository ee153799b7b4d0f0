// Stand-in for the studio's app framework: device bridge (SysUtilsProxy), remote settings and analytics wrappers.
using System;
using System.Collections.Generic;
using System.Linq;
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

// Over the engine's remote settings (RemoteSettings.GetString: "" for a missing key).
public static class RemoteSettingsWrapper
{
    // "<key>_<platform>" when the remote settings hold it, else key.
    public static string GetPlatformDependantKey(string key)
    {
        var pk = key + "_" + MgUnityHelper.platform.ConvertToString();
        return RemoteSettings.GetString(pk) != "" ? pk : key;
    }

    // The remote value of key is "name=value;name=value"; returns the values of names in order, "" where missing.
    public static string[] ParseRemoteSettingsString(string key, string[] names)
    {
        var found = new Dictionary<string, string>();
        foreach (var pair in RemoteSettings.GetString(key).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int i = pair.IndexOf('=');
            if (i > 0) found[pair.Substring(0, i).Trim()] = pair.Substring(i + 1).Trim();
        }
        return names.Select(n => found.TryGetValue(n, out var v) ? v : "").ToArray();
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
