using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public class GlobalSingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    protected virtual void DoAwake() { }
    protected virtual void DoDestroy() { }
    public static void Run() { }
    public static T instance { get; set; }
}
