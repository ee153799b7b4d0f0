/// <summary>
/// "Yes" button of the rate prompt: opens the store's review page (PreRateUIViewYesBtn adds the
/// parental gate and closes the prompt).
/// </summary>
public class RateUIViewYesBtn : ButtonWidget
{
	protected override void DoTouch()
	{
		RateUIViewManager.OpenSystemWindow();
	}
}
