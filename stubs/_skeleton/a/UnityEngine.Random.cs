using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class Random
    {
        public static float Range(float minInclusive, float maxInclusive) => throw null;
        public static int Range(int minInclusive, int maxExclusive) => throw null;
    }
}
