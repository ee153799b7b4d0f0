// Stand-in for the Unity engine: Object (destroyed objects equal null, deferred Destroy, Instantiate as a deep copy, FindObject(s)OfType, DontDestroyOnLoad).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal string _name;
        internal bool destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => _name;
        internal virtual void SetName(string value) => _name = value;

        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override string ToString() => $"{name} ({GetType().FullName})";

        // Happens at the end of the frame (or t seconds later); EngineHost.Frame carries it out.
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (Alive(obj)) EngineHost.destroyQueue.Add((obj, EngineHost.now + t)); }

        // Keeps the root of the object's hierarchy through SceneManager.LoadScene.
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity keeps only root objects and warns when given a child; here a child marks its
            // whole root hierarchy as kept.
            if (Alive(go)) go.transform.root.gameObject.kept = true;
        }

        // Components (or GameObjects) on active objects of the scene; prefabs and other assets are not found.
        public static T FindObjectOfType<T>() where T : Object { var l = Find(typeof(T), true); return l.Count > 0 ? (T)l[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object => Find(typeof(T), false).ConvertAll(o => (T)o).ToArray();

        static List<Object> Find(Type t, bool first)
        {
            var r = new List<Object>();
            foreach (var go in EngineHost.objects)
            {
                if (go.destroyed || !go.inScene || !go.activeInHierarchy) continue;
                if (t.IsInstanceOfType(go)) r.Add(go);
                foreach (var c in go.components) if (!c.destroyed && t.IsInstanceOfType(c)) r.Add(c);
                if (first && r.Count > 0) break;
            }
            return r;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, true);

        // Copies the whole hierarchy with every component; references into it point to the copies.
        static Object Clone(Object original, Transform parent, bool withParent)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, typeof(Object), map);
                copy._name = original._name + "(Clone)";
                return copy;
            }
            var pairs = new List<(Component, Component)>();
            var root = CopyTree(src, map, pairs);
            foreach (var (a, b) in pairs) CopyFields(a, b, a is Transform ? typeof(Transform) : typeof(Component), map);
            root.name = src.name + "(Clone)";
            Transform rt = root.transform, st = src.transform;
            if (withParent && parent != null) rt.SetParent(parent, false);
            else { rt.lp = st.position; rt.lr = st.rotation; }
            if (!EngineHost.Deferred) EngineHost.SyncTree(root);
            return map[original] as Object;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, src.transform.GetType()) { tag = src.tag, layer = src.layer };
            go._active = src._active;
            Transform t = go.transform, s = src.transform;
            t.lp = s.lp; t.lr = s.lr; t.ls = s.ls;
            map[src] = go; map[s] = t; pairs.Add((s, t));
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) { var cc = go.Attach(c.GetType()); map[c] = cc; pairs.Add((c, cc)); }
            foreach (var ch in s.children) CopyTree(ch.gameObject, map, pairs).transform.Link(t);
            return go;
        }

        // Instance fields declared below `stop`; delegates are not copied.
        static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
        {
            // Unity's Instantiate copies only serialized fields; this copies every instance field
            // except delegates, private and non-serialized ones and dictionaries included, so
            // runtime state carries over to the copy.
            for (var t = from.GetType(); t != null && t != stop; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate) return v;
            var t = v.GetType();
            if (t.IsValueType) return v;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object) return v;
            if (v is Array a)
            {
                var c = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = c;
                for (int i = 0; i < a.Length; i++) c.SetValue(CloneValue(a.GetValue(i), map), i);
                return c;
            }
            if (t.IsGenericType && v is IList l)
            {
                var c = (IList)Activator.CreateInstance(t);
                map[v] = c;
                foreach (var x in l) c.Add(CloneValue(x, map));
                return c;
            }
            if (t.IsGenericType && v is IDictionary d)
            {
                var c = (IDictionary)Activator.CreateInstance(t);
                map[v] = c;
                foreach (DictionaryEntry e in d) c.Add(CloneValue(e.Key, map), CloneValue(e.Value, map));
                return c;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                var c = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = c;
                CopyFields(v, c, typeof(object), map);
                return c;
            }
            // A reference of any other class is shared between original and copy; Unity does not
            // copy such unserialized fields, so its copy keeps its own initial value.
            return v;
        }
    }
}
