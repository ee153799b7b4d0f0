// Stand-in for the studio's app framework: component singletons (MonoBehaviourSingleton<T>, MonoSingleton<T>, their attribute).
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

// (autoCreate, onlyActive, persistent); the named properties override the first two.
// A type without the attribute is only found, never created.
[AttributeUsage(AttributeTargets.Class)]
public class MonoBehaviourSingletonAttribute : Attribute
{
    public MonoBehaviourSingletonAttribute(bool autoCreate, bool onlyActive, bool persistent)
    {
        AutoCreate = autoCreate;
        OnlyActive = onlyActive;
        Persistent = persistent;
    }
    public bool AutoCreate { get; set; }
    public bool OnlyActive { get; set; }
    public bool Persistent { get; set; }
}

internal static class SingletonLookup
{
    // The cached component while it lives (and, with OnlyActive, while it is active and enabled),
    // else the first live one in the scene, else (AutoCreate) a new object holding it.
    internal static T Get<T>(ref T cache) where T : MonoBehaviour
    {
        var attr = typeof(T).GetCustomAttribute<MonoBehaviourSingletonAttribute>(true);
        bool onlyActive = attr != null && attr.OnlyActive;
        if (cache != null && (!onlyActive || IsActive(cache)))
            return cache;
        cache = null;
        foreach (var c in Object.FindObjectsOfType<T>())
        {
            if (c != null && (!onlyActive || IsActive(c))) { cache = c; return cache; }
        }
        if (attr != null && attr.AutoCreate)
        {
            var go = new GameObject(typeof(T).Name);
            if (attr.Persistent) KeepAlive(go);
            cache = go.AddComponent<T>();
        }
        return cache;
    }

    static bool IsActive(MonoBehaviour c) => c.enabled && c.gameObject.activeInHierarchy;

    internal static void KeepAlive(GameObject go) { }
}

public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;
    public static T Instance => SingletonLookup.Get(ref _instance);
}

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;
    public static T Instance => SingletonLookup.Get(ref _instance);
}
