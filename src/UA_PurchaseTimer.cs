using System;
using System.Collections.Generic;
using RENNOVIA;

/// <summary>
/// Time from the first start screen of this install to a purchase: Run() stores the start (in
/// minutes) once per install; Report() sends the minutes passed since then with the product.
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

	/// <summary>
	/// Sent by the in-app button when its product turns out bought; nothing when the timer never ran.
	/// </summary>
	public static void Report(string productId)
	{
		if (!MgLocalPrefsWrapper.HasKey(_KEY_START_TIME_IN_MINUTES))
			return;
		int minutes = _NowInMinutes - MgLocalPrefsWrapper.GetInt(_KEY_START_TIME_IN_MINUTES, _NowInMinutes);
		var key = AnalyticsKey.Create(new RennoviaAnalyticsKey("iap", "purchaseTimer").SetStore());
		GlobalSingletonBehaviour<AnalyticsService>.instance.TrackEvent(key, new Dictionary<string, object> { { "product", productId }, { "minutes", minutes } });
	}
}
