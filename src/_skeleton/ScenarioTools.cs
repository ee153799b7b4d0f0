using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class ScenarioTools
{
    public static bool CheckIfLineIsAboutMainCamAnim(string line) => throw null;
    public static bool CheckIfLineIsAboutMainCamCustomAnim(string line) => throw null;
    public static bool CheckIfLineIsAboutMainCamSuperCustomAnim(string line) => throw null;
    public static float GetAnimLength(string line, bool async) => throw null;
    public static float GetAudioLength(string name) => throw null;
    public static string GetLineTab(string line) => throw null;
    public static float GetVoiceoverLength(string name) => throw null;
    public static string InvertSetactiveCommand(string line, int flag) => throw null;
    public static float ParseWaitComand(string line, float def) => throw null;
    public static string RemoveLineTab(string line) => throw null;
    public static string ReverseMainCameraCustomAnim(string line, float t, bool b) => throw null;
    public static string SetAsyncToMainCameraCustomAnim(string line, bool a) => throw null;
    public static void SetGameObjectVarValue(string name, GameObject value) { }
    public static void SetIntVarValue(string name, int value) { }
    public static void SetStringVarValue(string name, string value) { }
    public static string SetTimeAndAsyncToMainCamAnim(string line, float t, bool a) => throw null;
    public static string SetTimeToMainCameraCustomAnim(string line, float t) => throw null;
    public static string SetVolume(string line, float v) => throw null;
}
