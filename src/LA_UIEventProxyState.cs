using UnityEngine;

/// <summary>
/// Collects the locks that stop start-screen touches and the grid drag: the start-screen lock
/// (stampAndLockEvent, broadcast by StartScreenController.LockStartScreen), an open UI view and
/// the parental gate.
/// </summary>
public static class LA_UIEventProxyState
{
	public static string stampAndLockEvent = "LA_StampAndLock";

	private static bool _stampLock;

	static LA_UIEventProxyState()
	{
		ListenToStampEvent();
	}

	public static bool AnyOfAllLocks
	{
		get
		{
			ListenToStampEvent();
			AppState appState = GlobalSingletonBehaviour<AppState>.instance;
			return _stampLock || appState.isShowUIView || appState.isShowParentalGate;
		}
	}

	/// <summary>
	/// The listener is (re)added on every read while it is missing, since scene loads and resets
	/// may clear the messenger's table; the last lock state is kept meanwhile.
	/// </summary>
	private static void ListenToStampEvent()
	{
		if (!Messenger.eventTable.ContainsKey(stampAndLockEvent) || Messenger.eventTable[stampAndLockEvent] == null)
		{
			Messenger.AddListener<bool>(stampAndLockEvent, OnStampAndLock);
		}
	}

	private static void OnStampAndLock(bool value)
	{
		_stampLock = value;
	}
}
