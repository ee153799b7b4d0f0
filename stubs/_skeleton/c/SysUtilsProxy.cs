using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class SysUtilsProxy
{
    public static bool AppIsInstalled(string url) => throw null;
    public static void OpenApp(string url, bool b) { }
    public static int apiLevel { get; set; }
    public static bool isTV { get; set; }
    public static float screenSize { get; set; }
}
