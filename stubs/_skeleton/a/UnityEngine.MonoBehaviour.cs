using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { }
        public object StartCoroutine(IEnumerator routine) => throw null;
        public object StartCoroutine(string methodName) => throw null;
        public void StopAllCoroutines() { }
        public void StopCoroutine(string methodName) { }
    }
}
