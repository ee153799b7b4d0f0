using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
namespace FullInspector
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class InspectorRangeAttribute : Attribute
    {
        public InspectorRangeAttribute(int p0, int p1) { }
        public InspectorRangeAttribute(float p0, float p1) { }
    }
}
