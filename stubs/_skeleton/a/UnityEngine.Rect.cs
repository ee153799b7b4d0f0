using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { }
        public Vector2 min { get; set; }
    }
}
