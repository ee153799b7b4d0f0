using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public struct Vector3
    {
        public Vector3(float x, float y, float z) { }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => throw null;
        public float magnitude { get; set; }
        public static Vector3 one { get; set; }
        public static Vector3 operator *(Vector3 a, float b) => throw null;
        public static Vector3 operator *(float a, Vector3 b) => throw null;
        public static Vector3 operator +(Vector3 a, Vector3 b) => throw null;
        public static Vector3 operator -(Vector3 a, Vector3 b) => throw null;
        public static Vector3 operator /(Vector3 a, float b) => throw null;
        public static bool operator ==(Vector3 a, Vector3 b) => throw null;
        public static bool operator !=(Vector3 a, Vector3 b) => throw null;
        public float x;
        public float y;
        public float z;
        public static Vector3 zero { get; set; }
    }
}
