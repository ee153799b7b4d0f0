/*
 * Closes the rating view once the user has rated: it forwards review-view close events to
 * RateUIViewManager and, when the app resumes after rating, touches the sibling CloseUIView.
 */
using UnityEngine;

public class RateUIViewCloser : MonoBehaviour
{
    public bool log = false; 
    private void OnCloseUIView(MageAppUIViewMode mode)
    {
        // Other view modes share this event, so only ReviewView closes reach the manager.
        if (mode != MageAppUIViewMode.ReviewView)
        {
            return;
        }
        RateUIViewManager.OnCloseRateUIView();
    }

	private void Awake()
	{
		Messenger.AddListener<MageAppUIViewMode>("MageAppUIViewEvent.CloseUIView", OnCloseUIView);
	}
	

	private void OnApplicationPause(bool pauseStatus)
	{
		if (log && Debug.isDebugBuild)
		{
			Debug.Log("Call OnApplicationPause(pauseStatus = " + pauseStatus + ") at " + Time.time);
		}

		if (log && Debug.isDebugBuild)
		{
			Debug.Log("OnApplicationPause(): RateUIViewDLCControl.UserHasRatedThisApp = " + RateUIViewManager.UserHasRatedThisApp + " at " + Time.time);
		}
		
		if (!RateUIViewManager.UserHasRatedThisApp)
		{
			return;
		}
		
		// Only a resume (pauseStatus false) closes the view; going into the background does
		// nothing.
		if (pauseStatus == false)
		{
			if (log && Debug.isDebugBuild)
			{
				Debug.Log("OnApplicationPause(): Try to invoke touch  at " + Time.time);
			}

			CloseUIView closeUIView = GetComponent<CloseUIView>();
			if (closeUIView != null)
			{
				if (log && Debug.isDebugBuild)
				{
					Debug.Log("OnApplicationPause(): Invoke touch  at " + Time.time);
				}
				MgAudioHelper.Click();
				// Plays the click sound, then runs DoTouch as a button press would.
				closeUIView.Invoke("DoTouch",0f);
			}
		}
	}

	private void OnDestroy()
	{
		// Removal runs only while the message table still has the event.
		if (Messenger.eventTable.ContainsKey("MageAppUIViewEvent.CloseUIView"))
		{
			Messenger.RemoveListener<MageAppUIViewMode>("MageAppUIViewEvent.CloseUIView", OnCloseUIView);
		}
	}
}
