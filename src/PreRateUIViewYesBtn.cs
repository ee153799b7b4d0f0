/*
 * Yes button of the pre-rate view: opens the system rating window, behind the parental gate when
 * RateUIViewManager.UsePG is set, then closes the view.
 */
using UnityEngine;

public class PreRateUIViewYesBtn : RateUIViewYesBtn
{

	[FullInspector.InspectorOrder(1.6)]
	[FullInspector.InspectorCategory("Action")]
	public CloseUIView closeComp;

	private void OpenSystemWindow()
	{
		RateUIViewManager.OpenSystemWindow();
		if (closeComp != null)
		{
			closeComp.Invoke("DoTouch",0f);
		}
	}

	protected override void DoTouch()
	{
		if(RateUIViewManager.UsePG)
		{
			GlobalSingletonBehaviour<AppState>.instance.parentalGateSvc.CreateUIView(delegate {
				OpenSystemWindow();
			});
		}
		else
		{
			OpenSystemWindow();
		}
	}
}
