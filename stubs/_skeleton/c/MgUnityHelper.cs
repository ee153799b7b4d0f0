using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class MgUnityHelper
{
    public static T CreateFromResources<T>(string subPath, string assetName, string ext) where T : ScriptableObject => throw null;
    public static MageAppPlatform platform { get; set; }
}
