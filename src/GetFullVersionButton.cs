/*
 * A button that sends the player to the full version. If the full-version app is installed, the
 * touch is broken and mg_fvtOpen is broadcast instead. Otherwise it logs a touch, opens the
 * full-version store URI (behind the parental gate when widgetSettings asks for it), logs the
 * open, and asks GFVController to close its view.
 */
using System.Collections.Generic;
using RENNOVIA;
using FullInspector;
using UnityEngine;

[DisallowMultipleComponent]
public class GetFullVersionButton : ButtonWidget {

  [InspectorCategory("Action")]
  [InspectorHeader("Переход в стор на полную версию приложения")]
  [InspectorMargin(16)]
  public bool checkShowUIView = false;
  [InspectorCategory("Action")]
  [InspectorTooltip("Если false то позволяет блокировать обработку Touch через AppState.instance.lockWidgets")]
  public bool ignoreLockWidget = false;
  [InspectorCategory("Action")]
  [InspectorTooltip("Отпралять сообщение в PM: MG_GFV_BUTTON_DO_TOUCH")]
  [InspectorShowIf("usingPlayMaker")]
  public bool broadcastDoTouchPMEvent;
  [InspectorCategory("Action")]
  public bool checkFullVersion = true;

  bool StartFVT()
  {
    var appSettings = AppSettings.instance;
    if (SysUtilsProxy.AppIsInstalled(appSettings.appInfo.GetFullVersionAppUrl())) {
      Messenger.Broadcast("mg_fvtOpen");
      return true;
    }
    return false;
  }

  protected override bool DoBreakTouch() {
    var appState = GlobalSingletonBehaviour<AppState>.instance;
    // && binds tighter than ||, so each of the three clauses blocks the touch on its own.
    if(!widgetSettings.canExecute || checkShowUIView && appState.isShowUIView || appState.lockWidgets && !ignoreLockWidget) {
      return true;
    }
    // With checkFullVersion on and the full version installed, StartFVT hands the tap to
    // FVTSwitchAppController and the touch is broken, so the store is not opened.
    return checkFullVersion && StartFVT();
  }

  protected override void DoTouch() {
    var eventName = this.GetType().Name;
    var senderEvent = GlobalSingletonBehaviour<GFVController>.instance.senderEvent;
    var senderName = string.Empty;
    var targetName = gameObject.name;
    if(senderEvent != null) {
      senderName = senderEvent.name;
      // When GFVController recorded who opened the view, the sender's name is appended; a sender
      // named Menu gives GetFullVersionButton-Menu. senderName stays empty otherwise.
      eventName += "-" + senderName;
    } 
    senderName = senderName.ToUnityAnalytics();
    targetName = targetName.ToUnityAnalytics();
    GlobalSingletonBehaviour<AnalyticsService>.instance.TrackEvent(eventName, new Dictionary<string, object>{{"target", targetName}, {"action", "touch"}});
    if (widgetSettings.parentalGate) {
      GlobalSingletonBehaviour<AppState>.instance.parentalGateSvc.CreateUIView(p => {
        GlobalSingletonBehaviour<AnalyticsService>.instance.TrackEvent(eventName, new Dictionary<string, object>{{"target", targetName}, {"action", "open"}});
        this.OpenUriWithAudit(AppSettings.instance.appInfo.GetFullVersionUri());
        Messenger.Broadcast("mg_gfvCloseUIView");
      });
    } else {
      GlobalSingletonBehaviour<AnalyticsService>.instance.TrackEvent(eventName, new Dictionary<string, object>{{"target", targetName}, {"action", "open"}});
      this.OpenUriWithAudit(AppSettings.instance.appInfo.GetFullVersionUri());
      Messenger.Broadcast("mg_gfvCloseUIView");
    }
  }

}
