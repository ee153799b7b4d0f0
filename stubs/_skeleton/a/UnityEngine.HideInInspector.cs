using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute
    {
        public HideInInspector() { }
    }
}
