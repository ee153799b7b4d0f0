using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
namespace RENNOVIA.Services.DynamicLinks
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public class AppsIdentifiersContoller
    {
        public bool HasCurrentPlatformEntry(string tag) => throw null;
        public bool IsInstalled(string tag, bool b) => throw null;
        public static AppsIdentifiersContoller instance;
    }
}
