using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class ObjectUtils
{
    public static void Dispose(Transform t) { }
    public static void WalkHierarchy(Transform root, Action<Transform> action, bool b) { }
}
