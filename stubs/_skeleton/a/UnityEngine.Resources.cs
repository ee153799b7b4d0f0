using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class Resources
    {
        public static Object Load(string path) => throw null;
        public static T Load<T>(string path) where T : Object => throw null;
        public static Object[] LoadAll(string path, Type systemTypeInstance) => throw null;
        public static void UnloadUnusedAssets() { }
    }
}
