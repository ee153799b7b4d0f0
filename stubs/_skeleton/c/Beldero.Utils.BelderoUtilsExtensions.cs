using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
namespace Beldero.Utils
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class BelderoUtilsExtensions
    {
        public static Material MarkGC(this Material m, bool mark) => throw null;
        public static string Slice(this string s, int start, int end) => throw null;
        public static void WalkHierarchy<T>(this Transform root, Action<T> action, bool includeInactive, bool x) { }
    }
}
