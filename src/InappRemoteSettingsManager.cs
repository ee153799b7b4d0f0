/*
 * Reads the in-app view's remote settings for the current UI language into static fields:
 * per-language free-letter counts and view frequencies, plus three voice flags. ParseData has to
 * run before the dictionaries are read; FreeItemsDLCControl.ReadLocalData calls it, and
 * InappViewsCounter reads the frequency it stores. Each call adds entries for the current language
 * only.
 */
using System.Collections.Generic;
using MTUnityPluginsSupport;
using UnityEngine;

public static class InappRemoteSettingsManager
{
	private const string _freeLettersKey = "freeLetters";

	/// <summary>
	/// Maps the current language to the parsed "freeLetters" value, or -1 when that entry is empty.
	/// </summary>
	public static Dictionary<MageAppUILang, int> _freeLetters = new Dictionary<MageAppUILang, int>();

	private const string _RS_KEY_AUTO_LETTERS = "frequency";
	private const string _RS_KEY_FORCE_VOICE = "forceVoice";
	private const string _RS_KEY_TOUCH_VOICE = "touchVoice";
	private const string _RS_KEY_AUTO_VOICE = "autoVoice";
    private static AppSettings.FreeItemsSettings _freeItemsSettingsContainer;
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

    /// <summary>
    /// Maps the current language to the "frequency" value, default 4, which InappViewsCounter uses
    /// as the number of requests per showing.
    /// </summary>
    public static Dictionary<MageAppUILang, int> _autoLetters = new Dictionary<MageAppUILang, int>();
    /// <summary>
    /// All three flags start true and keep that value until ParseData overwrites them.
    /// </summary>
    private static bool _autoVoice = true;
    private static bool _forceVoice = true;
    private static bool _touchVoice = true;

    private static bool _loadPlayerPrefs = true;

	/// <summary>
	/// With forceVoice on, only the remote flag counts; otherwise the user's voiceover setting must
	/// also be enabled.
	/// </summary>
	public static bool autoVoice
	{
		get
		{
            if (InappRemoteSettingsManager.forceVoice)
            {
                return _autoVoice;
            }
            Debug.Log("_autoVoice: " + _autoVoice + "PersVoiceoverState.IsEnabled: " + PersVoiceoverState.IsEnabled);
            if (_autoVoice && PersVoiceoverState.IsEnabled)
                return true;
            return false;
		}
	}

    public static bool forceVoice
    {
        get
        {
            return _forceVoice;
        }
    }

	public static bool touchVoice
	{
		get
		{
			return _touchVoice;
		}
	}
    
    public static void ParseData()
    {
        // Result entries follow the order of the key array: 0 frequency, 1 forceVoice, 2
        // touchVoice, 3 autoVoice, 4 freeLetters. The remote key includes the current language
        // string, so each language has its own settings.
        string[] settingsArray2 = RemoteSettingsWrapper.ParseRemoteSettingsString(RemoteSettingsWrapper.GetPlatformDependantKey("uiview_inapp_" + AppStateProxy.CurrentLangStr), new[] { _RS_KEY_AUTO_LETTERS, _RS_KEY_FORCE_VOICE, _RS_KEY_TOUCH_VOICE, _RS_KEY_AUTO_VOICE,_freeLettersKey });
        int value = -1;

        if (!string.IsNullOrEmpty(settingsArray2[4]))
        {
            // value is passed by ref with its preset already in place, and keeps it when the entry
            // is empty.
            StringTools.TryParseInt(settingsArray2[4], ref value, _FreeItemsSettings.logMessages);
        }

        _freeLetters.Add(AppStateProxy.CurrentLang, value);
        if (_FreeItemsSettings.logMessages)
        {
            Debug.Log("freeLetters: " + settingsArray2[4] + " -> " + _freeLetters[AppStateProxy.CurrentLang]);
        }

        value = 4;
        if (!string.IsNullOrEmpty(settingsArray2[0]))
        {
            StringTools.TryParseInt(settingsArray2[0], ref value, _FreeItemsSettings.logMessages);
        }

        _autoLetters.Add(AppStateProxy.CurrentLang, value);
        if (_FreeItemsSettings.logMessages)
        {
            Debug.Log("frequency: " + settingsArray2[0] + " -> " + _autoLetters[AppStateProxy.CurrentLang]);
        }

        // Each flag passes true as the ParseBool default.
        _forceVoice = StringTools.ParseBool(settingsArray2[1], true);
        if (_FreeItemsSettings.logMessages)
        {
            Debug.Log("forceVoice: " + settingsArray2[1] + " -> " + _forceVoice);
        }

        _touchVoice = StringTools.ParseBool(settingsArray2[2], true);
        if (_FreeItemsSettings.logMessages)
        {
            Debug.Log("touchVoice: " + settingsArray2[2] + " -> " + _touchVoice);
        }

		_autoVoice = StringTools.ParseBool(settingsArray2[3], true);
		if (_FreeItemsSettings.logMessages)
		{
			Debug.Log("autoVoice: " + settingsArray2[3] + " -> " + _autoVoice);
		}
	}
}
