using System;

/// <summary>
/// Start of the time to a purchase: Run() stores the time of the first start screen (in minutes)
/// once per install.
/// </summary>
public static class UA_PurchaseTimer
{
	private const string _KEY_START_TIME_IN_MINUTES = "UA_PurchaseTimer_startInMinutes";

	private static int _NowInMinutes
	{
		get { return (int)(DateTime.Now.Ticks / RENNOVIA.Services.Analytics.RennoviaSomeAnalytics.TicksToMinutes); }
	}

	public static void Run()
	{
		if (MgLocalPrefsWrapper.HasKey(_KEY_START_TIME_IN_MINUTES))
			return;
		MgLocalPrefsWrapper.SaveInt(_KEY_START_TIME_IN_MINUTES, _NowInMinutes);
		MgLocalPrefsWrapper.TriggerSaveToFile();
	}
}
