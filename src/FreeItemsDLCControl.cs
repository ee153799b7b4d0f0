/*
 * Keeps, per UI language, how many items are free, taking the larger of a locally saved value and
 * the remote "freeLetters" setting. ReadLocalData loads the saved string into the lazily created
 * dictionary, calls InappRemoteSettingsManager.ParseData, merges both sources through
 * UpdateDictValue, and saves again only if some value rose. NumberOfFreeItems reads the current
 * language's entry, and creates and saves a default when there is none.
 */
using System.Collections.Generic;
using UnityEngine;
using MTUnityPluginsSupport;

public static class FreeItemsDLCControl
{
	#region Constants

	public const string DATA_BLOCK_NAME_SL = "FreeItems";

	/// <summary>
	/// Fallback count used when neither the current language nor MageAppUILang.none has an entry;
	/// it is clamped before use.
	/// </summary>
	private const int _DEFAULT_FREE_ITEMS_NUMBER_SL = 6;
	private const string _DEFAULT_FREE_ITEMS_NUMBER_STRING_L = "";
	private const string _KEY_FREE_ITEMS_NUMBER_STRING_L = "numberOfItems";

	#endregion

	#region Fields
	private static Dictionary<MageAppUILang, int> _freeItems_S_container;
    private static AppSettings.FreeItemsSettings _freeItemsSettingsContainer;

	#endregion

	#region Properties

	public static int NumberOfFreeItems
	{
		get
		{
			int defaultFreeItemNumberToSet;
			// A hit returns the stored count as is; only the miss path below writes to the
			// dictionary and to prefs, so later reads for this language hit here.
			if (_FreeItems_S.TryGetValue(AppStateProxy.CurrentLang, out defaultFreeItemNumberToSet))
			{
				return defaultFreeItemNumberToSet;
			}
			// The none entry serves as the shared default for languages without their own count.
			if (!_FreeItems_S.TryGetValue(MageAppUILang.none, out defaultFreeItemNumberToSet))
			{
				defaultFreeItemNumberToSet = _DEFAULT_FREE_ITEMS_NUMBER_SL;
			}
			// Keeps the default between 1 and the alphabet length: with no entries and an alphabet
			// length of 4, Clamp(6, 1, 4) gives 4.
			defaultFreeItemNumberToSet = Mathf.Clamp(defaultFreeItemNumberToSet, 1, AlphabetsData.AlphabetLength);
			_FreeItems_S.Add(AppStateProxy.CurrentLang, defaultFreeItemNumberToSet);
			SaveFreeItemsStringToLocalPrefs();
			return defaultFreeItemNumberToSet;
		}
	}

	#endregion

	#region Static methods

	/// <summary>
	/// First-call flag; after the first load, ReadLocalData returns early once remote values exist
	/// for the current language.
	/// </summary>
	private static bool _loadPlayerPrefs = true;

	public static void ReadLocalData()
	{
		// Skips reloading only when an earlier call ran and the remote settings already hold the
		// current language, so after a language change it reads again.
		if (!_loadPlayerPrefs && InappRemoteSettingsManager._freeLetters.ContainsKey(AppStateProxy.CurrentLang))
		{
			return;
		}
        _loadPlayerPrefs = false;

		// The key resolves to "FreeItems_numberOfItems"; a missing key gives an empty string.
		string prefsString = MgLocalPrefsWrapper.GetString(GetPrefKeyName(_KEY_FREE_ITEMS_NUMBER_STRING_L), string.Empty, _FreeItemsSettings.logMessages);
		Dictionary<MageAppUILang, int> prefsDict = StringTools.ParseStringIntoLangDictionary<int>(prefsString, '_');
		foreach (KeyValuePair<MageAppUILang, int> pair in prefsDict)
		{
			// Saved values go through the same checks as remote ones, so an out-of-range saved
			// count is dropped.
			UpdateDictValue(pair.Key, pair.Value);
		}
        
		InappRemoteSettingsManager.ParseData();
		bool needToSaveToPrefs = false;
		// ParseData stores -1 when the remote string has no freeLetters entry; UpdateDictValue
		// rejects it, so saved values stay.
		foreach (KeyValuePair<MageAppUILang, int> pair in InappRemoteSettingsManager._freeLetters)
		{
            if (UpdateDictValue(pair.Key, pair.Value))
			{
				needToSaveToPrefs = true;
			}
      }
      
		if (needToSaveToPrefs)
		{
			SaveFreeItemsStringToLocalPrefs();
		}
            
		if (_FreeItemsSettings.logMessages && Debug.isDebugBuild)
		{
			foreach (KeyValuePair<MageAppUILang, int> pair in _FreeItems_S)
			{
				Debug.Log(_FreeItemsSettings.logMessagesPrefix + ": free items number for lang = '" + pair.Key + "': " + pair.Value);
			}
		}
      }

	private static string GetPrefKeyName(string suffix)
	{
		return "FreeItems_" + suffix;
	}

	/// <summary>
	/// Returns true only when it adds a language or raises its count. Values of 0 or less, or above
	/// that language's alphabet length, are ignored, and a lower value never replaces a higher one:
	/// with 3 stored, 5 replaces it but 2 does not.
	/// </summary>
	private static bool UpdateDictValue(MageAppUILang lang, int newValue)
	{
        if (_FreeItemsSettings.logMessages && Debug.isDebugBuild)
        {
			Debug.Log(_FreeItemsSettings.logMessagesPrefix + ": try to set value " + newValue + " for lang = " + lang + " at " + Time.time);
		}
		if (newValue <= 0 || newValue > AlphabetsData.GetAlphabetLength(lang))
		{
			return false;
		}
		if (_FreeItems_S.ContainsKey(lang))
		{
			if (newValue > _FreeItems_S[lang])
			{
				_FreeItems_S[lang] = newValue;
				return true;
			}
		}
		else
		{
			_FreeItems_S.Add(lang, newValue);
			return true;
		}
		return false;
	}

	private static void SaveFreeItemsStringToLocalPrefs()
	{
		// An empty dictionary merges to an empty string, and then nothing is written.
		string prefsString = StringTools.MergeLangDictionaryIntoString(_FreeItems_S, "_");
		if (!string.IsNullOrEmpty(prefsString))
		{
			MgLocalPrefsWrapper.SaveString(GetPrefKeyName(_KEY_FREE_ITEMS_NUMBER_STRING_L), prefsString, _FreeItemsSettings.logMessages);
			MgLocalPrefsWrapper.TriggerSaveToFile();
		}
	}
	#endregion

	/// <summary>
	/// Created on first access, so callers never see null.
	/// </summary>
	private static Dictionary<MageAppUILang, int> _FreeItems_S
	{
		get
		{
			if (_freeItems_S_container == null)
			{
				_freeItems_S_container = new Dictionary<MageAppUILang, int>();
			}
			return _freeItems_S_container;
		}
		set
		{
			_freeItems_S_container = value;
		}
	}

    /// <summary>
    /// Cached after the first non-null read of AppSettings.instance.freeItems.
    /// </summary>
    private static AppSettings.FreeItemsSettings _FreeItemsSettings
    {
        get
        {
            if (_freeItemsSettingsContainer == null)
            {
                _freeItemsSettingsContainer = AppSettings.instance.freeItems;
            }
            return _freeItemsSettingsContainer;
        }
    }

}
