using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class MgCommonUtils
{
    public static int GetAppBundleCode(Version v) => throw null;
    public static string GetAppStoreUriWithoutRef(string appId) => throw null;
    public static Version GetAppVersion(string ver) => throw null;
    public static int GetAssetBundleCode(Version v) => throw null;
}
