using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public struct Color
    {
        public float a;
        public static Color black { get; set; }
        public static Color cyan { get; set; }
        public static Color gray { get; set; }
        public static Color green { get; set; }
        public static Color magenta { get; set; }
        public static Color red { get; set; }
        public static implicit operator Color(Color32 v) => throw null;
    }
}
