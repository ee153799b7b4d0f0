/*
 * Gives the MgLocalPrefs instance typed get, save and reset calls for int, bool, string, enum and
 * float, each with optional log output. Bools are stored as ints and enums as their names, so they
 * share the int and string storage. Writing to file is a separate step, TriggerSaveToFile, which
 * callers here invoke after saving.
 */
using MTUnityPluginsSupport;
using UnityEngine;

public static class MgLocalPrefsWrapper
{
    private static MgLocalPrefs _localPrefsContainer;

    /// <summary>
    /// Cached on first use; while MgLocalPrefs.instance is null, later reads try again.
    /// </summary>
    private static MgLocalPrefs _LocalPrefs
    {
        get
        {
            if (_localPrefsContainer == null)
            {
                _localPrefsContainer = MgLocalPrefs.instance;
            }
            return _localPrefsContainer;
        }
    }

    /// <summary>
    /// Only 1 means true, so a stored 2 reads back as false.
    /// </summary>
    public static bool ConvertIntToBool(int intValue)
    {
        return intValue == 1;
    }

    public static int ConvertBoolToInt(bool boolValue)
    {
        return boolValue == false ? 0 : 1;
    }

    public static bool HasKey(string key, bool logResult = false)
    {
        bool result = _LocalPrefs.HasKey(key);
        // HasKey and DeleteKey log only in debug builds; the Get, Save and Reset methods log
        // whenever the flag is set.
        if (logResult && Debug.isDebugBuild)
        {
            Debug.Log("HasKey (key = '" + key + "') in local prefs: " + result + " at " + Time.time);
        }
        return result;
    }

    public static void DeleteKey(string key, bool logResult = false)
    {
        _LocalPrefs.DeleteKey(key);
        if (logResult && Debug.isDebugBuild)
        {
            Debug.Log("DeleteKey (key = '" + key + "') in local prefs at " + Time.time);
        }
    }

    public static int GetInt(string key, int defaultValue, bool logResult = false)
    {
        int result = defaultValue;
        // The default is preloaded into the ref variable, which the prefs call may overwrite with
        // the stored value.
        _LocalPrefs.GetInt(key, ref result);
        if (logResult)
        {
            LogGetMessage(key, result);
        }
        return result;
    }

    public static void SaveInt(string key, int value, bool logResult = false)
    {
        if (logResult)
        {
            LogSaveMessage(key, value);
        }
        _LocalPrefs.SetInt(key, value);
    }

	public static void ResetInt(string key, int defaultValue, bool logResult = false)
	{
		if (logResult)
		{
			LogResetMessage(key, defaultValue);
		}
		// Int, bool and string resets only overwrite a key that already has a value; a missing key
		// stays missing.
		if (_LocalPrefs[key] != null)
		{
			_LocalPrefs.SetInt(key, defaultValue);
		}
	}

	public static bool GetBool(string key, bool defaultValue, bool logResult = false)
    {
        // The default is encoded as 0 or 1 before the lookup and decoded after, so both a stored
        // and a default value pass through ConvertIntToBool.
        int intDefaultValue = ConvertBoolToInt(defaultValue);
        _LocalPrefs.GetInt(key, ref intDefaultValue);
        bool result = ConvertIntToBool(intDefaultValue);
        if (logResult)
        {
            LogGetMessage(key, result);
        }
        return result;
    }

    public static void SaveBool(string key, bool value, bool logResult = false)
    {
        if (logResult)
        {
            LogSaveMessage(key, value);
        }
        _LocalPrefs.SetInt(key, ConvertBoolToInt(value));
    }

	public static void ResetBool(string key, bool defaultValue, bool logResult = false)
	{
		if (logResult)
		{
			LogResetMessage(key, defaultValue);
		}
		if (_LocalPrefs[key] != null)
		{
			_LocalPrefs.SetInt(key, ConvertBoolToInt(defaultValue));
		}
	}

	public static string GetString(string key, string defaultValue, bool logResult = false)
    {
        string result = defaultValue;
        // A null from the indexer marks a missing key and leaves defaultValue in place.
        if (_LocalPrefs[key] != null)
        {
            result = _LocalPrefs[key];
        }
        if (logResult)
        {
            LogGetMessage(key, result);
        }
        return result;
    }

    public static void SaveString(string key, string value, bool logResult = false)
    {
        if (logResult)
        {
            LogSaveMessage(key, value);
        }
        _LocalPrefs[key] = value;
    }

	public static void ResetString(string key, string defaultValue, bool logResult = false)
	{
		if (logResult)
		{
			LogResetMessage(key, defaultValue);
		}
		if (_LocalPrefs[key] != null)
		{
			_LocalPrefs[key] = defaultValue;
		}
	}

	public static T GetEnum<T>(string key, T defaultValue, bool logResult = false)
    {
        string strResult = GetString(key, string.Empty);
        // Missing and empty strings both give defaultValue; any other string goes to
        // EnumTools.Parse, and a failure there is not caught here.
        T enumResult = string.IsNullOrEmpty(strResult) ? defaultValue : EnumTools.Parse<T>(strResult);
        if (logResult)
        {
            LogGetMessage(key, enumResult);
        }
        return enumResult;
    }

    public static void SaveEnum<T>(string key, T value, bool logResult = false)
    {
        if (logResult)
        {
            LogSaveMessage(key, value);
        }
        // SaveString is called without the log flag, so a save logs only once.
        SaveString(key, EnumTools.GetName(value));
    }

	public static void ResetEnum<T>(string key, T defaultValue, bool logResult = false)
	{
		if (logResult)
		{
			LogResetMessage(key, defaultValue);
		}
		// Goes through ResetString, so an enum key is reset only if it already exists.
		ResetString(key, EnumTools.GetName(defaultValue));
	}

	public static float GetFloat(string key, float defaultValue, bool logResult = false)
    {
        float result = defaultValue;
        _LocalPrefs.GetFloat(key, ref result);
        if (logResult)
        {
            LogGetMessage(key, result);
        }
        return result;
    }
    
    public static void SaveFloat(string key, float value, bool logResult = false)
    {
        if (logResult)
        {
            LogSaveMessage(key, value);
        }
        _LocalPrefs.SetFloat(key, value);
    }

	public static void ResetFloat(string key, float defaultValue, bool logResult = false)
	{
		if (logResult)
		{
			LogResetMessage(key, defaultValue);
		}
		// Unlike the other resets, this writes even when the key is absent.
		_LocalPrefs.SetFloat(key, defaultValue);
	}

	private static void LogGetMessage<T>(string key, T value)
    {
        Debug.Log("Get " + typeof(T).Name + " from local prefs: key = '" + key + "', value = '" + value + "' at " + Time.time);
    }

    private static void LogSaveMessage<T>(string key, T value)
    {
        Debug.Log("Save " + typeof(T).Name + " to local prefs: key = '" + key + "', value = '" + value + "' at " + Time.time);
    }

	private static void LogResetMessage<T>(string key, T value)
	{
		Debug.Log("Reset " + typeof(T).Name + " in local prefs: key = '" + key + "', value = '" + value + "' at " + Time.time);
	}

	public static void TriggerSaveToFile()
    {
        // FreeItemsDLCControl and InappViewsCounter call this right after their saves.
        _LocalPrefs.Save(true);
    }
}
