using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { }
        public void Encapsulate(Bounds bounds) { }
        public Vector3 center { get; set; }
        public Vector3 extents { get; set; }
        public Vector3 max { get; set; }
        public Vector3 min { get; set; }
        public Vector3 size { get; set; }
    }
}
