using UnityEngine;

/// <summary>
/// Decides when the rate prompt may open: never when rating is disabled by the settings or on TV,
/// nor once the user has rated (kept in prefs); otherwise on every n-th chance, n read from remote
/// settings ("uiview_rate_&lt;lang&gt;": frequency) like the in-app frequency. The chance
/// count is kept in prefs across sessions.
/// </summary>
public static class RateUIViewManager
{
	private const string _KEY_FREQUENCY_COUNTER_L = "RateUIView_freqCounter";
	private const string _KEY_USER_HAS_RATED_L = "RateUIView_userHasRated";
	private const string _RS_KEY_FREQUENCY = "frequency";
	// Without a remote value the prompt is offered on every 4th chance, as the in-app view is.
	private const int _DEFAULT_FREQUENCY = 4;

	public static bool UsePG = true;

	private static AppSettings.RateSystemSettings _Settings
	{
		get { return AppSettings.instance.rate; }
	}

	public static bool UserHasRatedThisApp
	{
		get { return MgLocalPrefsWrapper.GetBool(_KEY_USER_HAS_RATED_L, false, _Settings.logMessages); }
	}

	private static bool _Disabled
	{
		get { return _Settings.disable || (_Settings.disabledForTV && SysUtilsProxy.isTV); }
	}

	/// <summary>
	/// forceLanguage reads the values of languageToTest instead of the current language's.
	/// </summary>
	private static int ReadRemoteSettings()
	{
		string lang = _Settings.forceLanguage ? _Settings.languageToTest.ToString() : AppStateProxy.CurrentLangStr;
		string[] values = RemoteSettingsWrapper.ParseRemoteSettingsString(RemoteSettingsWrapper.GetPlatformDependantKey("uiview_rate_" + lang), new[] { _RS_KEY_FREQUENCY });
		int target = _DEFAULT_FREQUENCY;
		if (!string.IsNullOrEmpty(values[0]))
			StringTools.TryParseInt(values[0], ref target, _Settings.logMessages);
		Log("frequency for lang '" + lang + "': " + target);
		return target;
	}

	private static bool CheckFrequencyCounter(int target)
	{
		int counter = MgLocalPrefsWrapper.GetInt(_KEY_FREQUENCY_COUNTER_L, 0, _Settings.logMessages) + 1;
		bool result = counter >= target;
		MgLocalPrefsWrapper.SaveInt(_KEY_FREQUENCY_COUNTER_L, result ? 0 : counter, _Settings.logMessages);
		MgLocalPrefsWrapper.TriggerSaveToFile();
		return result;
	}

	/// <summary>
	/// On success the container is set to open the review view on the next frame (the caller
	/// activates it meanwhile).
	/// </summary>
	public static bool TryToShowRateUIView(OpenUIView container)
	{
		if (_Disabled || UserHasRatedThisApp)
			return false;
		int target = ReadRemoteSettings();
		// A frequency of 0 or less turns the prompt off.
		if (target <= 0 || !CheckFrequencyCounter(target))
			return false;

		Log("show rate view");
		container.modeUIView = MageAppUIViewMode.ReviewView;
		container.Invoke("Touch", 0f);
		return true;
	}

	public static void RegisterUserRating()
	{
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
		Log("rate view closed, user has rated: " + UserHasRatedThisApp);
	}

	private static void Log(string message)
	{
		if (_Settings.logMessages && Debug.isDebugBuild)
			Debug.Log(_Settings.logMessagesPrefix + ": " + message + " at " + Time.time);
	}
}
