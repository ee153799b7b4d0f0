using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public sealed class Camera : Behaviour
    {
        public Vector3 ViewportToWorldPoint(Vector3 position) => throw null;
        public Vector3 WorldToScreenPoint(Vector3 position) => throw null;
        public Vector3 WorldToViewportPoint(Vector3 position) => throw null;
        public float aspect { get; set; }
        public static Camera main { get; set; }
        public float orthographicSize { get; set; }
    }
}
