using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public class MgLocalPrefs
{
    public void DeleteKey(string key) { }
    public bool GetFloat(string key, ref float value) => throw null;
    public bool GetInt(string key, ref int value) => throw null;
    public bool HasKey(string key) => throw null;
    public void Save(bool b) { }
    public void SetFloat(string key, float value) { }
    public void SetInt(string key, int value) { }
    public static MgLocalPrefs instance { get; set; }
    public string this[string key] { get => null; set { } }
}
