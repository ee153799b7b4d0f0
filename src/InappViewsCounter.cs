/// <summary>
/// Counts requests to show the in-app view and allows one in every N, where N is the current
/// language's remote "frequency". The first call loads N and the saved counter, so ParseData must
/// have filled that language first. Each counted call saves the counter; with N = 4, calls 1 to 3
/// return false and the 4th returns true and resets it to 0. A disabled rate setting or N ≤ 0
/// returns false without counting.
/// </summary>
public static class InappViewsCounter
{
	private const string _KEY_FREQUENCY_COUNTER_L = "InappUIView_freqCounter";

	private static int _frequencyCounter;
	private static int _target;

	private static void ReadLocalData()
	{
        if (!_loadPlayerPrefs)
		{
			return;
		}
		_loadPlayerPrefs = false;

		_target = InappRemoteSettingsManager._autoLetters[AppStateProxy.CurrentLang];
		_frequencyCounter = MgLocalPrefsWrapper.GetInt(_KEY_FREQUENCY_COUNTER_L, 0);
	}

    private static bool _DisableDataProcessing
    {
        get { return _target <= 0; }
    }

    private static bool CheckFrequencyCounter()
	{
		_frequencyCounter++;
		if (_frequencyCounter >= _target)
		{
            _frequencyCounter = 0;
			MgLocalPrefsWrapper.SaveInt(_KEY_FREQUENCY_COUNTER_L, _frequencyCounter);
			MgLocalPrefsWrapper.TriggerSaveToFile();
			return true;
		}
        MgLocalPrefsWrapper.SaveInt(_KEY_FREQUENCY_COUNTER_L, _frequencyCounter);
        MgLocalPrefsWrapper.TriggerSaveToFile();
		return false;
	}

    private static bool _loadPlayerPrefs = true;

	public static bool TryToShowUIView()
	{
		ReadLocalData();
		if (AppSettings.instance.rate.disable || _DisableDataProcessing || !CheckFrequencyCounter())
		{
			return false;
		}
		return true;
	}
}
