using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class RateUIViewManager
{
    public static void OnCloseRateUIView() { }
    public static void OpenSystemWindow() { }
    public static void RegisterUserRating() { }
    public static bool TryToShowRateUIView(OpenUIView v) => throw null;
    public static bool UsePG;
    public static bool UserHasRatedThisApp;
}
