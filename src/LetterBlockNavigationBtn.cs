using UnityEngine;

/// <summary>
/// Navigation dot of one block of grid lines: shows its "on" child while its block is the active
/// one ("off" otherwise); a touch on an inactive dot moves the grid to its block.
/// </summary>
public class LetterBlockNavigationBtn : ButtonWidget
{
	public int blockIndex;

	int _activeBlockIndex;

	public void OnBlockChange(int i)
	{
		_activeBlockIndex = i;
		SetChildActive("on", i == blockIndex);
		SetChildActive("off", i != blockIndex);
	}

	void SetChildActive(string childName, bool value)
	{
		Transform tr = transform.Find(childName);
		if (tr != null)
			tr.gameObject.SetActive(value);
	}

	protected override bool DoBreakTouch()
	{
		return base.DoBreakTouch() || StartScreenController.lockTouch || ReactToScrollDrag.NoTouch || LA_UIEventProxyState.AnyOfAllLocks;
	}

	protected override void DoTouch()
	{
		if (blockIndex == _activeBlockIndex)
			return;

		// Released by StartScreenController one frame after the block tween ends.
		StartScreenController.lockTouch = true;
		StartScreenController.disableScrollAutoLock = true;
		Messenger.Broadcast<int>(StartScreenController.blockNavigationBtnMsg, blockIndex);
	}
}
