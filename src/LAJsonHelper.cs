/*
 * Reads typed values out of JSONObject nodes, returning a caller-given default instead of throwing
 * when a node is null, of the wrong type, or fails to convert. The language-dictionary parser
 * turns a string of language names and numbers into a dictionary keyed by MageAppUILang. Warnings
 * are written only in debug builds.
 */
using MTUnityPluginsSupport;
using System;
using System.Collections.Generic;

public static class LAJsonHelper
{
	#region Public methods

	/// <summary>
	/// A null reference and a JSON null node both count as empty; logging needs both the flag and a
	/// debug build.
	/// </summary>
	public static bool JsonObjIsNull(JSONObject inputJsonObj, bool logResult = false, string sourceLabel = "")
	{
		if (inputJsonObj == null || inputJsonObj.type == JSONObject.Type.NULL)
		{
			if (logResult && UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.Log(sourceLabel + ": this json obj is empty! At " + UnityEngine.Time.time);
			}
			return true;
		}
		else
		{
			if (logResult && UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.Log(sourceLabel + ": this json obj is not empty! At " + UnityEngine.Time.time);
			}
			return false;
		}
	}

    public static int ParseJsonInt(JSONObject jsonObjWithIntValue, int defaultValue = -1)
    {
        if (jsonObjWithIntValue != null &&  jsonObjWithIntValue.IsNumber)
        {
            try
            {
                // JSONObject.i is cast to int; if the access throws, the default at the end is
                // returned.
                return (int) jsonObjWithIntValue.i;
            }
            catch (Exception e)
            {
                if (UnityEngine.Debug.isDebugBuild)
                {
                    UnityEngine.Debug.LogWarning("ParseJsonInt caught exception: " + e);
                }
            }
        }
        else
        {
            if (UnityEngine.Debug.isDebugBuild)
            {
                UnityEngine.Debug.LogWarning("ParseJsonInt received empty data, so it will return default value");
            }
            // A missing node and a non-number, such as a numeric string, both give defaultValue.
            return defaultValue;
        }
        return defaultValue;
    }
    
    public static bool ParseJsonBool(JSONObject jsonObjWithBoolValue, bool defaultValue = false)
    {
        if (jsonObjWithBoolValue != null &&  jsonObjWithBoolValue.IsBool)
        {
            try
            {
                return jsonObjWithBoolValue.b;
            }
            catch (Exception e)
            {
                if (UnityEngine.Debug.isDebugBuild)
                {
                    UnityEngine.Debug.LogWarning("ParseJsonBool caught exception: " + e);
                }
            }
        }
        else
        {
            if (UnityEngine.Debug.isDebugBuild)
            {
                UnityEngine.Debug.LogWarning("ParseJsonBool received empty data, so it will return default value");
            }
            return defaultValue;
        }
        return defaultValue;
    }
    
    /// <summary>
    /// Reads a string node through EnumTools.Parse; a non-string node, or a name that throws while
    /// parsing, yields defaultValue.
    /// </summary>
    public static T ParseJsonEnum<T>(JSONObject jsonObjWithStringValue, T defaultValue = default(T))
    {
        if (jsonObjWithStringValue != null &&  jsonObjWithStringValue.IsString)
        {
            try
            {
                return EnumTools.Parse<T>(jsonObjWithStringValue.str);
            }
            catch (Exception e)
            {
                if (UnityEngine.Debug.isDebugBuild)
                {
                    UnityEngine.Debug.LogWarning("ParseJsonEnum caught exception: " + e);
                }
            }
        }
        else
        {
            if (UnityEngine.Debug.isDebugBuild)
            {
                UnityEngine.Debug.LogWarning("ParseJsonEnum received empty data, so it will return default value");
            }
            return defaultValue;
        }
        return defaultValue;
    }
    
    /// <summary>
    /// Walks tokens in order: a token naming a MageAppUILang member becomes the current language,
    /// and any other token is read as an integer and stored under the latest language. With '_' as
    /// separator, "none_6" gives {none: 6}; numbers before any language name go under none.
    /// </summary>
    public static Dictionary<MageAppUILang, T> ParseJsonStringIntoLangDictionary<T>(JSONObject jsonObjWithStringValue, char[] separators)
	{
		Dictionary<MageAppUILang, T> result = new Dictionary<MageAppUILang, T>();

		if (jsonObjWithStringValue != null &&  jsonObjWithStringValue.IsString && !string.IsNullOrEmpty(jsonObjWithStringValue.str))
		{
			// Empty parts are removed, so doubled separators produce no empty tokens.
			string[] parts = jsonObjWithStringValue.str.Split(separators, StringSplitOptions.RemoveEmptyEntries);
			MageAppUILang lang = MageAppUILang.none;

			for (int index = 0; index < parts.Length; index++)
			{
				try
				{
					if (Enum.IsDefined(typeof(MageAppUILang), parts[index]))
					{
						lang = (MageAppUILang)Enum.Parse(typeof(MageAppUILang), parts[index]);
					}
					else
					{
						// Tokens that are neither a language nor a number throw here and are
						// skipped by the empty catch.
						var intValue = Convert.ToInt32(parts[index]);
						
						// For bool any non-zero number is true; for types other than bool and int
						// nothing is added.
						if (typeof(T) == typeof(bool))
						{
							// A repeated language makes Add throw, which the catch absorbs, so the
							// first value wins.
							result.Add(lang, (T)(object)(intValue != 0));
						}
						else if (typeof(T) == typeof(int))
						{
							result.Add(lang, (T)(object)intValue);
						}
					}
				}
				catch   
				{ }
			}
		}

		return result;
	}

	/// <summary>
	/// Single-separator form, defaulting to '_'.
	/// </summary>
	public static Dictionary<MageAppUILang, T> ParseJsonStringIntoLangDictionary<T>(JSONObject jsonObjWithStringValue, char separator = '_')
	{
		return ParseJsonStringIntoLangDictionary<T>(jsonObjWithStringValue, new []{ separator });
	}

	#endregion
}
