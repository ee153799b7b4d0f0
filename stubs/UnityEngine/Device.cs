// Stand-in for the Unity engine: SystemInfo (host-settable graphics device), SleepTimeout constants, RemoteSettings read from a local JSON file.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { OpenGLCore }
}

namespace UnityEngine
{
    public static class SystemInfo
    {
        // Set by the host; back to OpenGLCore on EngineHost.Reset.
        public static Rendering.GraphicsDeviceType graphicsDeviceType { get; set; } = Rendering.GraphicsDeviceType.OpenGLCore;
        static SystemInfo() { EngineHost.Resetting += () => graphicsDeviceType = Rendering.GraphicsDeviceType.OpenGLCore; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // Values of the flat JSON object in the file GAME_REMOTE_SETTINGS names (default <persistentDataPath>/remote-settings.json), read at each call.
    public static class RemoteSettings
    {
        static JToken Get(string key)
        {
            var path = Environment.GetEnvironmentVariable("GAME_REMOTE_SETTINGS");
            if (string.IsNullOrEmpty(path)) path = Path.Combine(Application.persistentDataPath, "remote-settings.json");
            return File.Exists(path) ? JObject.Parse(File.ReadAllText(path))[key] : null;
        }

        public static bool GetBool(string key)
        {
            var t = Get(key);
            return t != null && (t.Type == JTokenType.Boolean ? (bool)t : bool.TryParse(t.ToString(), out var b) && b);
        }

        public static string GetString(string key)
        {
            var t = Get(key);
            return t == null || t.Type == JTokenType.Null ? "" : t.Type == JTokenType.String ? (string)t : t.ToString(Newtonsoft.Json.Formatting.None);
        }
    }
}
