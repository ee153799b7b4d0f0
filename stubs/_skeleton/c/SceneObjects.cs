using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class SceneObjects
{
    public static IEnumerable<T> Components<T>() => throw null;
    public static T FirstComponent<T>() => throw null;
}
