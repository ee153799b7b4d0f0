using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public class MgBaseJSONData<T> where T : MgBaseJSONData<T>, new()
{
    public static T CreateFromFile(string path) => throw null;
    public static T CreateFromString(string json) => throw null;
    public bool SaveToFile(string path, bool b) => throw null;
}
