using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class EnumTools
{
    public static string GetName<T>(T value) => throw null;
    public static T Parse<T>(string s) => throw null;
}
