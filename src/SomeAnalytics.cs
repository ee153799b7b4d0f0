using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Analytics of the voice loading overlay: how it ended, after how long and at what percentage.
/// </summary>
public static class SomeAnalytics
{
    public enum LoadMenuAction
    {
        complete,
        skip
    }

    public static void SendLoadMenu(LoadMenuAction action, float time, int percentage)
    {
        Analytics.CustomEvent("LoadMenu", new Dictionary<string, object> { { "action", action.ToString() }, { "time", time }, { "percentage", percentage } });
    }
}
