using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public class JSONObject
{
    public bool IsBool { get; set; }
    public bool IsNumber { get; set; }
    public bool IsString { get; set; }
    public bool b;
    public long i;
    public string str;
    public Type type;
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public enum Type
    {
        NULL
    }
}
