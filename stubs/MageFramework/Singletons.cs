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
            if (attr.Persistent) Object.DontDestroyOnLoad(go);
            cache = go.AddComponent<T>();
        }
        return cache;
    }

    static bool IsActive(MonoBehaviour c) => c.enabled && c.gameObject.activeInHierarchy;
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

// The one component T of the app, on an object kept across scene loads: the first use of `instance` finds one in
// the scene or creates "<T>" holding it. DoAwake runs once per instance (on Awake, or at once on first use if the
// engine has not awoken it yet); DoDestroy on its OnDestroy. A second T that awakes is removed.
public class GlobalSingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;
    bool _awoken;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                var found = FindObjectOfType<T>();
                if (found == null) found = new GameObject(typeof(T).Name).AddComponent<T>();
                (found as GlobalSingletonBehaviour<T>)?.Init();
                _instance = found;
            }
            return _instance;
        }
    }

    public static void Run()
    {
        var _ = instance;
    }

    void Awake() => Init();

    void Init()
    {
        if (_awoken) return;
        if (_instance != null && _instance != this)
        {
            Destroy(this);
            return;
        }
        _awoken = true;
        _instance = this as T;
        if (transform.parent == null) DontDestroyOnLoad(gameObject);
        DoAwake();
    }

    void OnDestroy()
    {
        if (_awoken) DoDestroy();
        if (_instance == this) _instance = null;
    }

    protected virtual void DoAwake() { }
    protected virtual void DoDestroy() { }
}
