using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public sealed class RectTransform : Transform
    {
        public void GetWorldCorners(Vector3[] fourCornersArray) { }
        public Vector2 anchoredPosition { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 offsetMin { get; set; }
        public Rect rect { get; set; }
        public Vector2 sizeDelta { get; set; }
    }
}
