using UnityEngine;

/// <summary>
/// Lock over a letter past the free ones on the start screen. A touch opens the main in-app button
/// (IAPUILockButtonWithUA) for this letter; the lock goes away only once productId is bought.
/// </summary>
public class IAPUILetterLinkedLock : ButtonWidget
{
	public int letterIndex;
	public string productId;

	protected override bool DoBreakTouch()
	{
		return base.DoBreakTouch() || StartScreenController.lockTouch || ReactToScrollDrag.NoTouch || LA_UIEventProxyState.AnyOfAllLocks;
	}

	protected override void DoTouch()
	{
		IAPUILockButtonWithUA iapButton = FindObjectOfType<IAPUILockButtonWithUA>();
		if (iapButton == null)
			return;
		iapButton.letterIndex = letterIndex;
		IAPUICommandButtonWithUA.viewSource = "LOCK_";
		iapButton.Touch();
	}

	void Update()
	{
		if (IAPUILockButton.IsBought(productId))
			Destroy(gameObject);
	}
}
