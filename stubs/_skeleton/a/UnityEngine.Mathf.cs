using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class Mathf
    {
        public static float Abs(float f) => throw null;
        public static bool Approximately(float a, float b) => throw null;
        public static int CeilToInt(float f) => throw null;
        public static float Clamp(float value, float min, float max) => throw null;
        public static int Clamp(int value, int min, int max) => throw null;
        public static float Clamp01(float value) => throw null;
        public const float Epsilon = 1e-45f;
        public static int FloorToInt(float f) => throw null;
        public static float Lerp(float a, float b, float t) => throw null;
        public static float Max(float a, float b) => throw null;
        public static int Max(int a, int b) => throw null;
        public static float Min(float a, float b) => throw null;
        public static int Min(int a, int b) => throw null;
    }
}
