using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class Messenger
{
    public static void AddListener(string eventType, Callback handler) { }
    public static void AddListener<T>(string eventType, Callback<T> handler) { }
    public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { }
    public static void Broadcast(string eventType) { }
    public static void Broadcast<T>(string eventType, T arg1) { }
    public static void RemoveListener(string eventType, Callback handler) { }
    public static void RemoveListener<T>(string eventType, Callback<T> handler) { }
    public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler) { }
    public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
}
