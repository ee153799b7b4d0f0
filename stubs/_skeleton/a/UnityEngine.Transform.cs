using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public class Transform : Component, IEnumerable
    {
        public Transform Find(string n) => throw null;
        public Transform GetChild(int index) => throw null;
        public IEnumerator GetEnumerator() => throw null;
        public Vector3 InverseTransformPoint(Vector3 position) => throw null;
        public void Rotate(Vector3 eulers) { }
        public int childCount { get; set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 localScale { get; set; }
        public Transform parent { get; set; }
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
    }
}
