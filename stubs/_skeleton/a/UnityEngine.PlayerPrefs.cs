using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue) => throw null;
        public static void Save() { }
        public static void SetInt(string key, int value) { }
    }
}
