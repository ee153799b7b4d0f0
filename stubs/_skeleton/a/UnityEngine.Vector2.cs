using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public struct Vector2
    {
        public Vector2(float x, float y) { }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => throw null;
        public static Vector2 one { get; set; }
        public static bool operator !=(Vector2 a, Vector2 b) => throw null;
        public static bool operator ==(Vector2 a, Vector2 b) => throw null;
        public static Vector2 operator *(Vector2 a, float b) => throw null;
        public static Vector2 operator +(Vector2 a, Vector2 b) => throw null;
        public float x;
        public float y;
        public static Vector2 zero { get; set; }
        public static implicit operator Vector2(Vector3 v) => throw null;
        public static implicit operator Vector3(Vector2 v) => throw null;
    }
}
