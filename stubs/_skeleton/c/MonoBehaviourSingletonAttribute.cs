using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
[AttributeUsage(AttributeTargets.Class)] public class MonoBehaviourSingletonAttribute : Attribute
{
    public MonoBehaviourSingletonAttribute(bool p0, bool p1, bool p2) { }
    public bool AutoCreate { get; set; }
    public bool OnlyActive { get; set; }
}
