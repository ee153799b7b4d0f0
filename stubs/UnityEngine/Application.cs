// Stand-in for the Unity engine: Application, Debug (to standard output), LayerMask, NetworkReachability, attributes, SceneManager, the Networking namespace.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // GAME_DATA_PATH (read on every access), else <temp>/alphabet-game-data; created on use.
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "alphabet-game-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static NetworkReachability internetReachability => EngineHost.internetReachability;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
            EngineHost.quit = true;
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    // Unity's built-in layer names; any other name gets the next free index from 8 on first use.
    public struct LayerMask
    {
        public int value;
        static Dictionary<string, int> _layers;

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            _layers ??= new Dictionary<string, int> { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5 };
            if (_layers.TryGetValue(layerName, out var i)) return i;
            i = 8 + _layers.Count - 5;
            if (i > 31) return -1;
            return _layers[layerName] = i;
        }

        internal static void Forget() => _layers = null;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex) { this.buildIndex = buildIndex; }
        public int buildIndex { get; }
    }

    // Scenes are the builders the host registers with EngineHost.RegisterScene; a load happens at the start of the next frame.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => EngineHost.LoadScene(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene(EngineHost.sceneIndex);
    }
}

namespace UnityEngine.Networking
{
    // Nothing of UnityEngine.Networking is used; this keeps the namespace in existence for `using`.
    internal static class NetworkingNamespace { }
}
