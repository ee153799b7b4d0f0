/*
 * A close button for the Get Full Version view. A touch or the Escape key logs a close event and
 * broadcasts mg_gfvCloseUIView, which GFVController handles.
 */
using System.Collections.Generic;
using RENNOVIA;
using UnityEngine;
using FullInspector;

[DisallowMultipleComponent]
public class GFVCloseView : ButtonWidget {
  [InspectorCategory("Action")]
  [InspectorHeader("Закрытие Get Full Version UIView:")]
  [InspectorMargin(16)]
  public bool callUnloadAssets;

  protected override bool DoBreakTouch() {
    var breakTouch = base.DoBreakTouch();
    if(!breakTouch) {
      // Touches are also blocked while GFVController is closing the view, so repeated taps do not
      // log extra close events.
      breakTouch = GlobalSingletonBehaviour<GFVController>.instance.isClosingView;
    }
    return breakTouch;
  }

  protected override void DoTouch()
  {
    if(GlobalSingletonBehaviour<GFVController>.instance.isClosingView) {
      return;
    }
    GlobalSingletonBehaviour<AnalyticsService>.instance.TrackEvent(typeof(GetFullVersionButton).Name, new Dictionary<string, object>{{"action", "close"}});
    Messenger.Broadcast("mg_gfvCloseUIView");
  }

  protected override void DoDestroy() {
    if(callUnloadAssets) {
      Resources.UnloadUnusedAssets();
    }
  }

  private void Update() {
    // Escape is ignored while the parental gate is shown. ResetInputAxes clears input state before
    // Touch runs.
    if (Input.GetKeyUp(KeyCode.Escape) && !GlobalSingletonBehaviour<AppState>.instance.isShowParentalGate) {
      Input.ResetInputAxes();
      Touch();
    }
  }
}
