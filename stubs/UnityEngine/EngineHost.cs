// Stand-in for the Unity engine: the host side (frame loop, lifecycle messages, scenes, registered assets) with Time, Input, KeyCode and Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal enum Msg { Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour mb, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly Dictionary<string, List<Object>> resources = new Dictionary<string, List<Object>>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<string, string[]> shaders = new Dictionary<string, string[]>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        internal static double now, real, levelStart;
        internal static int frame, sceneIndex, screenWidth = 2048, screenHeight = 1536;
        internal static bool inFrame, building;
        // Objects made while the host builds (before the first frame, or in a scene builder) wait for the next frame's
        // start for Awake/OnEnable, so the host can wire their fields first; otherwise these come at once, as in Unity.
        internal static bool Deferred => !inFrame && (frame == 0 || building);
        static int? pendingScene;

        // Set by Application.Quit(); Run stops when it is set.
        public static bool quit;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Exceptions thrown by game code the engine called (logged and swallowed, as Unity does).
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static event Action Resetting;

        // One frame: time, pending scene load, Awake/OnEnable of new objects, Start, Update, Invoke timers,
        // coroutines, LateUpdate, end-of-frame coroutines, deferred Destroy.
        public static void Frame(float deltaTime = 1f / 30f)
        {
            Time.deltaTime = Math.Min(deltaTime, Time.maximumDeltaTime);
            now += Time.deltaTime;
            real += deltaTime;
            frame++;
            (keys, nextKeys) = (nextKeys, keys);
            nextKeys.Clear();
            if (pendingScene is int s) { pendingScene = null; LoadNow(s); }
            inFrame = true;
            try
            {
                foreach (var c in components.ToArray()) Sync(c);
                foreach (var c in components.ToArray())
                    if (!c.started && c.awoken && Runs(c))
                    {
                        c.started = true;
                        if (Send(c, Msg.Start) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
                    }
                foreach (var c in components.ToArray()) if (c.started && Runs(c)) Send(c, Msg.Update);
                foreach (var i in invokes.ToArray())
                {
                    if (now < i.at - 1e-6 || !invokes.Remove(i) || !Object.Alive(i.mb)) continue;
                    var m = FindMethod(i.mb.GetType(), i.method, 0);
                    if (m == null) Debug.LogError($"Trying to Invoke method: {i.mb.GetType().Name}.{i.method} couldn't be called.");
                    else Call(i.mb, m, null);
                }
                StepCoroutines(false);
                foreach (var c in components.ToArray()) if (c.started && Runs(c)) Send(c, Msg.LateUpdate);
                StepCoroutines(true);
                for (var due = destroyQueue.FindAll(d => now >= d.at - 1e-6); due.Count > 0; due = destroyQueue.FindAll(d => now >= d.at - 1e-6))
                {
                    destroyQueue.RemoveAll(d => now >= d.at - 1e-6);
                    foreach (var d in due) DestroyNow(d.obj, true);
                }
            }
            finally { inFrame = false; }
            objects.RemoveAll(g => { bool gone = g.destroyed || !g.inScene; if (gone) g.listed = false; return gone; });
            components.RemoveAll(c => { bool gone = c.destroyed || !c.go.inScene; if (gone) c.listed = false; return gone; });
            coroutines.RemoveAll(c => c.done);
        }

        // Frames until that much game time has passed (or Application.Quit was called).
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            for (double end = now + seconds - 1e-6; now < end && !quit;) Frame(deltaTime);
        }

        public static void SetScreenSize(int width, int height) { screenWidth = width; screenHeight = height; }

        // Resources.Load(path) answers it; a GameObject becomes a prefab (out of the scene, never updated or found).
        public static void RegisterResource(string path, Object asset)
        {
            path = Resources.Norm(path);
            if (!resources.TryGetValue(path, out var l)) resources[path] = l = new List<Object>();
            l.Add(asset);
            if (string.IsNullOrEmpty(asset.name)) asset.name = path.Substring(path.LastIndexOf('/') + 1);
            if (asset is GameObject g)
            {
                if (g.transform._parent != null) g.transform.Link(null);
                SetScene(g, false);
            }
        }

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        // Runs host code that builds objects as a scene builder does: their Awake/OnEnable wait for the next frame.
        public static void Build(Action build)
        {
            bool was = building;
            building = true;
            try { build(); } finally { building = was; }
        }

        // Input.GetKeyUp answers true during the next frame only.
        public static void PressKey(KeyCode key) => nextKeys.Add(key);

        // Shader.Find answers for the names registered here; properties are those its materials have (e.g. "_Color").
        public static void RegisterShader(string name, params string[] properties) => shaders[name] = properties;
        internal static bool HasShader(string name) => name != null && shaders.ContainsKey(name);

        public static void Pause(bool paused)
        {
            foreach (var c in components.ToArray())
                if (Object.Alive(c) && c.awoken && c.go.inScene && c.go.activeInHierarchy) Send(c, Msg.OnApplicationPause, paused);
        }

        // Destroys every object (kept ones and prefabs too) without messages and clears all engine state.
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (var g in objects) Kill(g);
            foreach (var l in resources.Values) foreach (var o in l) if (o is GameObject g) Kill(g); else o.destroyed = true;
            objects.Clear(); components.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
            resources.Clear(); scenes.Clear(); shaders.Clear(); keys.Clear(); nextKeys.Clear(); exceptions.Clear();
            now = real = levelStart = 0; frame = sceneIndex = 0; pendingScene = null; inFrame = building = false;
            Time.deltaTime = 0f; Time.maximumDeltaTime = 1f / 3f;
            screenWidth = 2048; screenHeight = 1536; Screen.sleepTimeout = SleepTimeout.SystemSetting;
            quit = false; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Resources.files.Clear(); PlayerPrefs.Forget(); LayerMask.Forget(); Random.InitState(0);
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            foreach (var t in g.transform.children) Kill(t.gameObject);
        }

        internal static void LoadScene(int index)
        {
            if (scenes.ContainsKey(index)) pendingScene = index;
            else Debug.LogError($"Scene with build index {index} couldn't be loaded: the host registered no scene of that index.");
        }

        static void LoadNow(int index)
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.inScene && !g.kept && g.transform._parent == null) DestroyNow(g, true);
            sceneIndex = index;
            levelStart = now;
            building = true;
            try { scenes[index](); } finally { building = false; }
        }

        internal static void List(GameObject g) { if (!g.listed) { g.listed = true; objects.Add(g); } }
        internal static void List(Component c) { if (!c.listed && !(c is Transform)) { c.listed = true; components.Add(c); } }

        // Moves a hierarchy into or out of the scene (prefabs are out of it).
        internal static void SetScene(GameObject g, bool inScene)
        {
            if (g.inScene == inScene) return;
            g.inScene = inScene;
            if (inScene) { List(g); foreach (var c in g.components) List(c); }
            foreach (var t in g.transform.children) SetScene(t.gameObject, inScene);
        }

        static bool Runs(Component c) => !c.destroyed && c.go.inScene && c.IsEnabled && c.go.activeInHierarchy;

        // Brings a component's messages in line with its state: OnDisable at once, Awake/OnEnable unless Deferred.
        internal static void Sync(Component c)
        {
            if (c.destroyed || c.go == null) return;
            if (!c.go.inScene || !c.go.activeInHierarchy)
            {
                if (c.enabledCalled) { c.enabledCalled = false; Send(c, Msg.OnDisable); }
                if (c.coroutines > 0 && c is MonoBehaviour mb) StopCoroutines(mb, _ => true);
                return;
            }
            if (c.enabledCalled && !c.IsEnabled) { c.enabledCalled = false; Send(c, Msg.OnDisable); return; }
            if (Deferred) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, Msg.Awake);
                if (c.destroyed || !c.go.activeInHierarchy) return;
            }
            if (c.IsEnabled && !c.enabledCalled) { c.enabledCalled = true; Send(c, Msg.OnEnable); }
        }

        internal static void SyncTree(GameObject g)
        {
            foreach (var c in g.components.ToArray()) Sync(c);
            foreach (var t in g.transform.children.ToArray()) SyncTree(t.gameObject);
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (var co in coroutines) if (co.owner == (object)mb && which(co)) co.Stop();
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.inScene || !co.owner.go.activeInHierarchy) co.Stop();
                else if (endOfFrame ? co.endOfFrame : co.Ready) co.Step();
            }
        }

        internal static void DestroyNow(Object o, bool messages)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject g)
            {
                var all = new List<GameObject>();
                void Collect(GameObject x) { all.Add(x); foreach (var t in x.transform.children) Collect(t.gameObject); }
                Collect(g);
                if (messages)
                {
                    foreach (var x in all) foreach (var c in x.components.ToArray()) if (c.enabledCalled && !c.destroyed) { c.enabledCalled = false; Send(c, Msg.OnDisable); }
                    foreach (var x in all) foreach (var c in x.components.ToArray()) if (c.awoken && !c.destroyed) Send(c, Msg.OnDestroy);
                }
                g.transform.Link(null);
                foreach (var x in all) { x.destroyed = true; foreach (var c in x.components) { c.destroyed = true; if (c is MonoBehaviour mb && c.coroutines > 0) StopCoroutines(mb, _ => true); } }
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (messages && c.enabledCalled) { c.enabledCalled = false; Send(c, Msg.OnDisable); }
                if (messages && c.awoken) Send(c, Msg.OnDestroy);
                c.go.components.Remove(c);
                c.destroyed = true;
                if (c is MonoBehaviour mb && c.coroutines > 0) StopCoroutines(mb, _ => true);
            }
            else o.destroyed = true;
        }

        // Lifecycle messages are found by name on any accessibility, cached per type.
        internal static object Send(object target, Msg msg, object arg = null)
        {
            var t = target.GetType();
            if (!messages.TryGetValue(t, out var ms))
            {
                var names = (Msg[])Enum.GetValues(typeof(Msg));
                messages[t] = ms = Array.ConvertAll(names, n => FindMethod(t, n.ToString(), n == Msg.OnApplicationPause ? 1 : 0));
            }
            var m = ms[(int)msg];
            return m == null ? null : Call(target, m, msg == Msg.OnApplicationPause ? new[] { arg } : null);
        }

        // The first method of that name up the type chain with that many parameters (-1: none or one).
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (parameters < 0 ? n <= 1 : n == parameters)) { found = m; break; }
                }
            return methods[(type, name, parameters)] = found;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Console.WriteLine("Exception: " + e);
        }
    }

    public static class Time
    {
        public static float time => (float)EngineHost.now;
        public static float deltaTime { get; internal set; }
        // Unity's default: a longer frame step is cut to this.
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        // Host time: the sum of the steps given to EngineHost.Frame (not cut by maximumDeltaTime).
        public static float realtimeSinceStartup => (float)EngineHost.real;
        public static float timeSinceLevelLoad => (float)(EngineHost.now - EngineHost.levelStart);
        public static int renderedFrameCount => EngineHost.frame;
        public static int frameCount => EngineHost.frame;
    }

    public static class Input
    {
        /// <summary>
        /// True for the keys the host passed to EngineHost.PressKey before this frame began, where
        /// Unity reports a key the player released during the frame.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => EngineHost.keys.Contains(key);
        /// <summary>
        /// Clears only this frame's keys, so a key already pressed for the next frame still comes,
        /// while Unity resets all buttons and axes for one frame.
        /// </summary>
        public static void ResetInputAxes() => EngineHost.keys.Clear();
    }

    /// <summary>
    /// Only Escape is defined here; Unity's KeyCode has many more members, and its Escape is also
    /// 27.
    /// </summary>
    public enum KeyCode { Escape = 27 }

    public static class Screen
    {
        /// <summary>
        /// Width and height come from the host (2048 by 1536 until EngineHost.SetScreenSize, and
        /// again after Reset), where Unity reports the current window or display size.
        /// </summary>
        public static int width => EngineHost.screenWidth;
        public static int height => EngineHost.screenHeight;
        /// <summary>
        /// Only stored in this stub, while in Unity the value decides when a handheld device's
        /// screen dims.
        /// </summary>
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
