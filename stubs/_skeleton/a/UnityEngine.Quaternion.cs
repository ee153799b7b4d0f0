using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public struct Quaternion
    {
        public static Quaternion Euler(float x, float y, float z) => throw null;
        public Vector3 eulerAngles { get; set; }
        public static Quaternion identity { get; set; }
    }
}
