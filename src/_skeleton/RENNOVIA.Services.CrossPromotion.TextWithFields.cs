using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
namespace RENNOVIA.Services.CrossPromotion
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class TextWithFields
    {
        public static bool IsTag(string element, string tag) => throw null;
        public static IEnumerable<string> ParseElements(string line) => throw null;
        public static void TagAndData(ref string element) { }
    }
}
