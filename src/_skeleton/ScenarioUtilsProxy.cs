using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class ScenarioUtilsProxy
{
    public static string EndDrawVariableName { get; set; }
    public static bool EndDrawVariableValue { get; set; }
    public static void FadeAllSounds(float a, float b) { }
}
