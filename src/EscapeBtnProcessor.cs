using UnityEngine;

/// <summary>
/// Android back key of the app. While enabled, Escape is handed to whoever listens to
/// escapeTriggeredMsg (the game screen); with no listener it opens the exit form under the scene
/// object named by AppSettings.escapeBtn.containerObjName. Nothing happens while a UI view or the
/// parental gate is open: those handle the key themselves.
/// </summary>
public static class EscapeBtnProcessor
{
	public static string escapeTriggeredMsg = "EscapeBtnProcessor.EscapeTriggered";

	static EscapeKeyListener _listener;

	/// <summary>
	/// The key is watched by a hidden component on a kept object, created on the first enable.
	/// </summary>
	public static void Enable(bool enable)
	{
		if (_listener == null)
		{
			if (!enable)
				return;
			GameObject listenerObj = new GameObject("[EscapeBtnProcessor]");
			Object.DontDestroyOnLoad(listenerObj);
			_listener = listenerObj.AddComponent<EscapeKeyListener>();
		}
		_listener.enabled = enable;
	}

	internal static void OnEscape()
	{
		AppState appState = GlobalSingletonBehaviour<AppState>.instance;
		if (appState.isShowUIView || appState.isShowParentalGate)
			return;

		if (Messenger.eventTable.ContainsKey(escapeTriggeredMsg) && Messenger.eventTable[escapeTriggeredMsg] != null)
			Messenger.Broadcast(escapeTriggeredMsg);
		else
			OpenExitForm();
	}

	/// <summary>
	/// The container holds the exit form as an inactive template (a child carrying
	/// ExitFormControllerUni); a copy of it is opened under the container, once at a time (the
	/// form destroys itself when answered).
	/// </summary>
	static void OpenExitForm()
	{
		GameObject container = GameObject.Find(AppSettings.instance.escapeBtn.containerObjName);
		if (container == null)
			return;

		ExitFormControllerUni template = null;
		foreach (ExitFormControllerUni form in container.GetComponentsInChildren<ExitFormControllerUni>(true))
		{
			if (form.gameObject.activeSelf)
				return;
			if (template == null)
				template = form;
		}
		if (template == null)
			return;

		GameObject exitForm = Object.Instantiate(template.gameObject, container.transform);
		exitForm.name = template.gameObject.name;
		exitForm.SetActive(true);
	}
}

public class EscapeKeyListener : MonoBehaviour
{
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
			EscapeBtnProcessor.OnEscape();
	}
}
