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
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)] public sealed class InspectorShowIfAttribute : Attribute
    {
        public InspectorShowIfAttribute(string p0) { }
    }
}
