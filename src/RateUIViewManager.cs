using UnityEngine;

/// <summary>
/// Decides when the rate prompt may open: never when rating is disabled by the settings or on TV,
/// nor once the user has rated (kept in prefs); otherwise on every n-th chance, n read from remote
/// settings ("uiview_rate_&lt;lang&gt;": frequency, usePG) like the in-app frequency. The chance
/// count is kept in prefs across sessions.
/// </summary>
public static class RateUIViewManager
{
	private const string _KEY_FREQUENCY_COUNTER_L = "RateUIView_freqCounter";
	private const string _KEY_USER_HAS_RATED_L = "RateUIView_userHasRated";
	private const string _RS_KEY_FREQUENCY = "frequency";
	private const string _RS_KEY_USE_PG = "usePG";
	private const int _DEFAULT_FREQUENCY = 4;

	public static bool UsePG = true;

	private static bool _loadPlayerPrefs = true;
	private static bool _userHasRated;
	private static int _frequencyCounter;
	private static int _target;
	private static string _targetLang;
	private static bool _viewIsOpen;

	private static AppSettings.RateSystemSettings _Settings
	{
		get { return AppSettings.instance.rate; }
	}

	public static bool UserHasRatedThisApp
	{
		get
		{
			ReadLocalData();
			return _userHasRated;
		}
	}

	private static void ReadLocalData()
	{
		if (!_loadPlayerPrefs)
			return;
		_loadPlayerPrefs = false;
		_userHasRated = MgLocalPrefsWrapper.GetBool(_KEY_USER_HAS_RATED_L, false, _Settings.logMessages);
		_frequencyCounter = MgLocalPrefsWrapper.GetInt(_KEY_FREQUENCY_COUNTER_L, 0, _Settings.logMessages);
	}

	/// <summary>
	/// Read again whenever the language changes; forceLanguage reads languageToTest instead.
	/// </summary>
	private static void ReadRemoteSettings()
	{
		string lang = _Settings.forceLanguage ? _Settings.languageToTest.ToString() : AppStateProxy.CurrentLangStr;
		if (lang == _targetLang)
			return;
		_targetLang = lang;

		string[] values = RemoteSettingsWrapper.ParseRemoteSettingsString(RemoteSettingsWrapper.GetPlatformDependantKey("uiview_rate_" + lang), new[] { _RS_KEY_FREQUENCY, _RS_KEY_USE_PG });
		_target = _DEFAULT_FREQUENCY;
		if (!string.IsNullOrEmpty(values[0]))
			StringTools.TryParseInt(values[0], ref _target, _Settings.logMessages);
		UsePG = StringTools.ParseBool(values[1], true);
		Log("frequency for lang '" + lang + "': " + _target + ", usePG: " + UsePG);
	}

	private static bool _Disabled
	{
		get { return _Settings.disable || (_Settings.disabledForTV && SysUtilsProxy.isTV); }
	}

	private static bool CheckFrequencyCounter()
	{
		_frequencyCounter++;
		bool result = _frequencyCounter >= _target;
		if (result)
			_frequencyCounter = 0;
		MgLocalPrefsWrapper.SaveInt(_KEY_FREQUENCY_COUNTER_L, _frequencyCounter, _Settings.logMessages);
		MgLocalPrefsWrapper.TriggerSaveToFile();
		return result;
	}

	/// <summary>
	/// On success the container is set to open the review view on the next frame (the caller
	/// activates it meanwhile).
	/// </summary>
	public static bool TryToShowRateUIView(OpenUIView v)
	{
		if (v == null || _viewIsOpen || _Disabled || UserHasRatedThisApp)
			return false;
		ReadRemoteSettings();
		// A frequency of 0 or less turns the prompt off.
		if (_target <= 0 || !CheckFrequencyCounter())
			return false;

		Log("show rate view");
		_viewIsOpen = true;
		v.modeUIView = MageAppUIViewMode.ReviewView;
		v.Invoke("Touch", 0f);
		return true;
	}

	public static void RegisterUserRating()
	{
		ReadLocalData();
		_userHasRated = true;
		MgLocalPrefsWrapper.SaveBool(_KEY_USER_HAS_RATED_L, true, _Settings.logMessages);
		MgLocalPrefsWrapper.TriggerSaveToFile();
	}

	/// <summary>
	/// Opens the app's store page for a review; the user counts as having rated.
	/// </summary>
	public static void OpenSystemWindow()
	{
		RegisterUserRating();
		SysUtilsProxy.OpenApp(MgCommonUtils.GetAppStoreUriWithoutRef(AppSettings.instance.appInfo.appId), false);
	}

	public static void OnCloseRateUIView()
	{
		_viewIsOpen = false;
		Log("rate view closed, user has rated: " + _userHasRated);
	}

	private static void Log(string message)
	{
		if (_Settings.logMessages && Debug.isDebugBuild)
			Debug.Log(_Settings.logMessagesPrefix + ": " + message + " at " + Time.time);
	}
}
