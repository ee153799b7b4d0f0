using UnityEngine;

/// <summary>
/// Up/down button of the start-screen grid: a touch asks StartScreenController for the next
/// (toTheNextBlock) or the previous block of lines; the button hides itself at the last/first block.
/// </summary>
public class ChangeLetterBlockBtn : ButtonWidget
{
	public bool toTheNextBlock;

	int _numberOfBlocks = 1;

	public void SetNumberOfBlocks(int n)
	{
		_numberOfBlocks = n;
	}

	public void OnBlockChange(int blockIndex)
	{
		gameObject.SetActive(toTheNextBlock ? blockIndex < _numberOfBlocks - 1 : blockIndex > 0);
	}

	protected override bool DoBreakTouch()
	{
		return base.DoBreakTouch() || StartScreenController.lockTouch || ReactToScrollDrag.NoTouch || LA_UIEventProxyState.AnyOfAllLocks;
	}

	protected override void DoTouch()
	{
		// Released by StartScreenController one frame after the block tween ends.
		StartScreenController.lockTouch = true;
		StartScreenController.disableScrollAutoLock = true;
		Messenger.Broadcast<bool>(StartScreenController.changeBlockBtnMsg, toTheNextBlock);
	}
}
