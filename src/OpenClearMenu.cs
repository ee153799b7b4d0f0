/*
 * Opens the clear menu on touch and logs analytics at each step. It adds its view mode to the
 * shared AppState and broadcasts before creating. It then opens directly or goes through the
 * parental gate; the gate's success opens the menu, and its two other outcomes clear the mode and
 * broadcast a cancel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class OpenClearMenu : OpenUIView
{
	private AppState _appStateClearMenu;

	protected override void DoAwake()
	{
		_appStateClearMenu = GlobalSingletonBehaviour<AppState>.instance;
		base.DoAwake();
	}

	protected override void DoTouch()
	{
		Analytics.CustomEvent("OpenClearMenu", new Dictionary<string, object> { { "action", "touch" } });
		if (_appStateClearMenu == null)
		{
			_appStateClearMenu = GlobalSingletonBehaviour<AppState>.instance;
		}
		// Touches are ignored while the widget can't execute or widgets are locked, which leaves
		// the view mode unchanged.
		if (!widgetSettings.canExecute || _appStateClearMenu.lockWidgets)
		{
			return;
		}
		// Mode bits are ORed in, so other open views keep theirs.
		_appStateClearMenu.uiViewMode |= modeUIView;
		Messenger.Broadcast("MageAppUIViewEvent.BeforeCreateUIView", modeUIView);
		if (widgetSettings.parentalGate)
		{
			_appStateClearMenu.parentalGateSvc.CreateUIView(delegate
			{
				Analytics.CustomEvent("OpenClearMenu", new Dictionary<string, object> { { "action", "open" } });
				OnAction();
			}, delegate
			{
				Analytics.CustomEvent("OpenClearMenu", new Dictionary<string, object> { { "action", "destroy" } });
				_appStateClearMenu.uiViewMode &= ~modeUIView;
				Messenger.Broadcast("MageAppUIViewEvent.CancelCreateUIView", modeUIView);
			}, delegate
			{
				Analytics.CustomEvent("OpenClearMenu", new Dictionary<string, object> { { "action", "destroy" } });
				_appStateClearMenu.uiViewMode &= ~modeUIView;
				Messenger.Broadcast("MageAppUIViewEvent.CancelCreateUIView", modeUIView);
			});
		}
		else
		{
			OnAction();
		}
	}

	protected override bool DoBreakTouch()
	{
		return false;
	}
}
