// Stand-in for the Unity engine: GameObject, Component and Behaviour (components, active state, lookups, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool _active = true, inScene, listed, kept;
        Transform _transform;

        /// <summary>
        /// Any string is accepted in this stub, where Unity rejects a tag not defined in the
        /// project with an error.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept in this stub, where Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        // A type deriving from Transform (RectTransform) becomes the object's transform.
        public GameObject(string name, params Type[] components)
        {
            _name = name;
            var transformType = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            _transform = (Transform)Activator.CreateInstance(transformType, true);
            _transform.go = this;
            this.components.Add(_transform);
            inScene = true;
            EngineHost.List(this);
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && !destroyed && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            EngineHost.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = Attach(type);
            if (!EngineHost.Deferred) EngineHost.Sync(c);
            return c;
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (inScene) EngineHost.List(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => Gather<T>(this, false, true, false);
        public T GetComponentInChildren<T>(bool includeInactive = false) { var a = Gather<T>(this, true, includeInactive, false); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Gather<T>(this, true, includeInactive, false);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => Gather<T>(this, false, includeInactive, true);

        static T[] Gather<T>(GameObject go, bool down, bool inactive, bool up)
        {
            var r = new List<T>();
            void Add(GameObject g)
            {
                if (!inactive && !g.activeInHierarchy) return;
                foreach (var c in g.components) if (!c.destroyed && c is T t) r.Add(t);
                if (down) foreach (var ch in g._transform.children) Add(ch.gameObject);
            }
            if (up) for (var t = go._transform; t != null; t = t._parent) Add(t.gameObject);
            else Add(go);
            return r.ToArray();
        }

        // Calls the method of that name (no parameter, or one taking `value`) on every component that has one.
        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (var c in components.ToArray())
            {
                var m = EngineHost.FindMethod(c.GetType(), methodName, -1);
                if (m == null || c.destroyed) continue;
                found = true;
                EngineHost.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!found) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        // By name, or by a path "a/b" from an object named a ("/a/b": a is a root); active objects only.
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in EngineHost.objects)
            {
                if (go.destroyed || !go.inScene || go.name != first || !go.activeInHierarchy) continue;
                if (name.StartsWith("/") && go._transform._parent != null) continue;
                var t = slash < 0 ? go._transform : go._transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enabledCalled, started, listed;
        internal int coroutines;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        internal override string GetName() => go?.name;
        internal override void SetName(string value) => go.name = value;
        internal virtual bool IsEnabled => true;

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal override bool IsEnabled => _enabled;
        public bool isActiveAndEnabled => _enabled && go != null && go.activeInHierarchy;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (go != null) EngineHost.Sync(this); }
        }
    }
}
