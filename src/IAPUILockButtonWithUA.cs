using System.Collections.Generic;
using RENNOVIA;
using UnityEngine;

/// <summary>
/// The game's main in-app button (on the billing stand-in IAPUILockButton). A touch reports the
/// view source and letter, then opens the in-app view for productName when AppSettings.iap.enabled
/// (mg_iapCreateUIView), else the full-version popup (mg_gfvCreateUIView) whose close is passed on
/// as mg_iapCloseUIView, so callers waiting for the in-app view go on.
/// </summary>
public class IAPUILockButtonWithUA : IAPUILockButton
{
	public int letterIndex;

	bool _waitForGfvClose;

	protected override void DoTouch()
	{
		string source = IAPUICommandButtonWithUA.viewSource + "letter_" + letterIndex;
		IAPUICommandButtonWithUA.viewSource = null;
		var key = AnalyticsKey.Create(new RennoviaAnalyticsKey("iap", "lockTouch").SetStore());
		GlobalSingletonBehaviour<AnalyticsService>.instance.TrackEvent(key, new Dictionary<string, object> { { "source", source }, { "product", productName } });

		if (AppSettings.instance.iap.enabled)
		{
			base.DoTouch();
			return;
		}

		if (!_waitForGfvClose)
		{
			Messenger.AddListener<bool>("mg_gfvShowUIView", OnShowGfvView);
			Messenger.AddListener("mg_gfvAfterCloseUIView", OnCloseGfvView);
		}
		_waitForGfvClose = true;
		GFVController.Run();
		Messenger.Broadcast<GameObject, GameObject>("mg_gfvCreateUIView", parentInAppUIView, gameObject);
	}

	// A popup that could not open counts as closed at once.
	void OnShowGfvView(bool isSuccess)
	{
		if (!isSuccess)
			OnCloseGfvView();
	}

	void OnCloseGfvView()
	{
		StopWaitingForGfvClose();
		Messenger.Broadcast<bool>("mg_iapCloseUIView", false);
	}

	void StopWaitingForGfvClose()
	{
		if (_waitForGfvClose)
		{
			if (Messenger.eventTable.ContainsKey("mg_gfvShowUIView"))
				Messenger.RemoveListener<bool>("mg_gfvShowUIView", OnShowGfvView);
			if (Messenger.eventTable.ContainsKey("mg_gfvAfterCloseUIView"))
				Messenger.RemoveListener("mg_gfvAfterCloseUIView", OnCloseGfvView);
		}
		_waitForGfvClose = false;
	}

	protected override void DoDestroy()
	{
		StopWaitingForGfvClose();
		base.DoDestroy();
	}
}
