using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public class Object
    {
        public static void Destroy(Object obj) { }
        public static void Destroy(Object obj, float t) { }
        public static T FindObjectOfType<T>() where T : Object => throw null;
        public static T[] FindObjectsOfType<T>() where T : Object => throw null;
        public static Object Instantiate(Object original) => throw null;
        public static T Instantiate<T>(T original) where T : Object => throw null;
        public static T Instantiate<T>(T original, Transform parent) where T : Object => throw null;
        public string name { get; set; }
        public static bool operator !=(Object a, Object b) => throw null;
        public static bool operator ==(Object a, Object b) => throw null;
        public static implicit operator bool(Object v) => throw null;
    }
}
