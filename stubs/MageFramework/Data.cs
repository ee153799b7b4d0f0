// Stand-in for the studio's app framework: local prefs (JSON file), JSON-backed data, settings assets from Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

// Key -> string value, kept in memory and written by Save to <persistentDataPath>/mg-local-prefs.json,
// read back on first use after a start (or an EngineHost.Reset).
public class MgLocalPrefs
{
    internal const string fileName = "mg-local-prefs.json";
    static MgLocalPrefs _instance;
    readonly Dictionary<string, string> _values;
    bool _dirty;

    MgLocalPrefs(Dictionary<string, string> values) { _values = values; }

    static MgLocalPrefs() { EngineHost.Resetting += () => _instance = null; }

    internal static string filePath => Path.Combine(Application.persistentDataPath, fileName);

    public static MgLocalPrefs instance
    {
        get
        {
            if (_instance == null)
            {
                Dictionary<string, string> values = null;
                try
                {
                    if (File.Exists(filePath)) values = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(filePath));
                }
                catch (Exception e) { Debug.LogWarning("MgLocalPrefs: unreadable " + filePath + ": " + e.Message); }
                _instance = new MgLocalPrefs(values ?? new Dictionary<string, string>());
            }
            return _instance;
        }
    }

    // null when absent; setting null deletes the key.
    public string this[string key]
    {
        get => _values.TryGetValue(key, out var v) ? v : null;
        set { if (value == null) DeleteKey(key); else { _values[key] = value; _dirty = true; } }
    }

    public bool HasKey(string key) => _values.ContainsKey(key);

    public void DeleteKey(string key) { if (_values.Remove(key)) _dirty = true; }

    public bool GetInt(string key, ref int value)
    {
        if (!_values.TryGetValue(key, out var s) || !int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v)) return false;
        value = v;
        return true;
    }

    public bool GetFloat(string key, ref float value)
    {
        if (!_values.TryGetValue(key, out var s) || !float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v)) return false;
        value = v;
        return true;
    }

    public void SetInt(string key, int value) => this[key] = value.ToString(CultureInfo.InvariantCulture);

    public void SetFloat(string key, float value) => this[key] = value.ToString("R", CultureInfo.InvariantCulture);

    // Writes the file when something changed since the last write, or always when force.
    public void Save(bool force)
    {
        if (!_dirty && !force) return;
        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
        File.WriteAllText(filePath, JsonConvert.SerializeObject(_values, Formatting.Indented));
        _dirty = false;
    }
}

// JSON (Unity serialization rules: public and [SerializeField] fields) read into / written from a T.
public class MgBaseJSONData<T> where T : MgBaseJSONData<T>, new()
{
    public static T CreateFromFile(string path)
    {
        try { return File.Exists(path) ? CreateFromString(File.ReadAllText(path)) : null; }
        catch (IOException) { return null; }
    }

    // null on empty or malformed input.
    public static T CreateFromString(string json)
    {
        if (string.IsNullOrWhiteSpace(json)) return null;
        try
        {
            var t = new T();
            FullInspector.UnityJson.Populate(json, t);
            return t;
        }
        catch (Exception e)
        {
            Debug.LogWarning(typeof(T).Name + ".CreateFromString: " + e.Message);
            return null;
        }
    }

    // Writes the JSON to path; an existing file is replaced only when overwrite. Returns whether it was written.
    public bool SaveToFile(string path, bool overwrite)
    {
        try
        {
            if (!overwrite && File.Exists(path)) return false;
            File.WriteAllText(path, FullInspector.UnityJson.Serialize(this));
            return true;
        }
        catch (Exception e)
        {
            Debug.LogWarning(typeof(T).Name + ".SaveToFile: " + e.Message);
            return false;
        }
    }
}

public static class MgUnityHelper
{
    // This stand-in runs as the Android build: settings assets are the "_android_" ones, store std means google.
    public static MageAppPlatform platform => MageAppPlatform.android;

    // A new T populated from the JSON file <subPath><assetName><ext> in the engine's resources folder
    // (GAME_RESOURCES_PATH, default Resources beside the program); throws when it is missing.
    public static T CreateFromResources<T>(string subPath, string assetName, string ext) where T : ScriptableObject
    {
        var path = Path.Combine(Resources.Root, subPath + assetName + ext);
        if (!File.Exists(path)) throw new FileNotFoundException("MgUnityHelper.CreateFromResources: no " + path, path);
        var asset = ScriptableObject.CreateInstance<T>();
        FullInspector.UnityJson.Populate(File.ReadAllText(path), asset);
        asset.name = assetName;
        return asset;
    }
}
