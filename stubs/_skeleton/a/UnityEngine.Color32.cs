using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public struct Color32
    {
        public Color32(byte r, byte g, byte b, byte a) { }
    }
}
