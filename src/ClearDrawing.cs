/*
 * Logs a clear event. If saved textures exist, it deletes that folder with its contents, clears
 * the UI view mode and returns to the start screen, then closes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Analytics;

public class ClearDrawing : CloseUIView
{
	protected override void DoTouch()
	{
		Analytics.CustomEvent("OpenClearMenu", new Dictionary<string, object> { { "action", "clear" } });
		if (Directory.Exists(Application.persistentDataPath + "/SavedTextures"))
		{
			Directory.Delete(Application.persistentDataPath + "/SavedTextures", true);
			GlobalSingletonBehaviour<AppState>.instance.uiViewMode = MageAppUIViewMode.None;
			GameScreensSwitcher.LoadStartScreen();
			base.DoTouch();
		}
		else
		{
			base.DoTouch();
		}
	}
}
