// Stand-in for the Unity engine: Resources (host-registered assets and text files under the resources folder), TextAsset, ScriptableObject, PlayerPrefs (a JSON file).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, TextAsset> files = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);

        // GAME_RESOURCES_PATH, else the Resources folder beside the program (src/Resources copied by Game.csproj).
        internal static string Root
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
                return string.IsNullOrEmpty(p) ? Path.Combine(AppContext.BaseDirectory, "Resources") : p;
            }
        }

        internal static string Norm(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Norm(path);
            if (EngineHost.resources.TryGetValue(path, out var l))
                foreach (var o in l) if (Object.Alive(o) && systemTypeInstance.IsInstanceOfType(o)) return o;
            return systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) ? LoadFile(path) : null;
        }

        // Everything registered at or under the path, then the text files in that folder (and below).
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = Norm(path);
            var r = new List<Object>();
            var keys = new List<string>(EngineHost.resources.Keys);
            keys.Sort(StringComparer.Ordinal);
            foreach (var k in keys)
                if (path == "" || k.Equals(path, StringComparison.OrdinalIgnoreCase) || k.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase))
                    foreach (var o in EngineHost.resources[k]) if (Object.Alive(o) && systemTypeInstance.IsInstanceOfType(o)) r.Add(o);
            var dir = Path.Combine(Root, path);
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
            {
                var found = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                Array.Sort(found, StringComparer.Ordinal);
                foreach (var f in found)
                    if (!f.EndsWith(".meta"))
                    {
                        var rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                        var a = LoadFile(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length));
                        if (a != null && !r.Contains(a)) r.Add(a);
                    }
            }
            return r.ToArray();
        }

        // Files loaded from disk are kept until this is called.
        public static void UnloadUnusedAssets() => files.Clear();

        // <root>/<path>.<any extension> (or no extension) as a TextAsset named after the file.
        static TextAsset LoadFile(string path)
        {
            if (files.TryGetValue(path, out var a)) return a;
            var full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            var found = Directory.GetFiles(dir);
            Array.Sort(found, StringComparer.Ordinal);
            foreach (var f in found)
                if (!f.EndsWith(".meta") && (Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase) || Path.GetFileName(f).Equals(name, StringComparison.OrdinalIgnoreCase)))
                    return files[path] = new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) };
            return null;
        }
    }

    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset(string text) { _text = text ?? ""; _name = ""; }
        public string text => _text;
        public override string ToString() => _text;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        // Awake and OnEnable are called at once, as in Unity.
        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            o._name = "";
            EngineHost.Send(o, EngineHost.Msg.Awake);
            EngineHost.Send(o, EngineHost.Msg.OnEnable);
            return o;
        }
    }

    // Kept in <persistentDataPath>/PlayerPrefs.json; Save (and Application.Quit) write it.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> _prefs;
        static string _file;

        static Dictionary<string, int> Prefs
        {
            get
            {
                var f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                // Prefs reload from the file whenever persistentDataPath changes, such as when
                // GAME_DATA_PATH is set to another folder. Values set but not saved are then
                // dropped. Unity instead keeps one store for the whole application.
                if (_prefs == null || f != _file)
                {
                    _file = f;
                    _prefs = File.Exists(f) ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(f)) : null;
                    _prefs ??= new Dictionary<string, int>();
                }
                return _prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void Save()
        {
            if (_prefs == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            File.WriteAllText(_file, JsonConvert.SerializeObject(_prefs, Formatting.Indented));
        }
        internal static void Forget() { _prefs = null; _file = null; }
    }
}
