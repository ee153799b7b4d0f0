using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public class Component : Object
    {
        public T GetComponent<T>() => throw null;
        public Component GetComponent(Type type) => throw null;
        public T[] GetComponentsInChildren<T>() => throw null;
        public T[] GetComponentsInChildren<T>(bool includeInactive) => throw null;
        public T[] GetComponentsInParent<T>(bool includeInactive) => throw null;
        public GameObject gameObject { get; set; }
        public Transform transform { get; set; }
    }
}
