/*
 * A singleton that opens the installed full-version app, but only while the remote setting keyed
 * by RS_key is on. The app is opened on the mg_fvtOpen message and on each resume from pause. It
 * is also opened once, a few frames after startup, unless a push notification arrives in that
 * window. At startup the object destroys itself when the configured full-version app id is empty
 * or shorter than nine characters.
 */
using System.Collections;
using System.Collections.Generic;
using RENNOVIA;
using UnityEngine;
using Object = UnityEngine.Object;

public class FVTSwitchAppController : GlobalSingletonBehaviour<FVTSwitchAppController> {
  private const int frameWaitAsync = 5;

  private bool _lockAsyncTap;
  private bool _pushOpened;
  private string _afvUrl = string.Empty;
  private string RS_key = string.Empty;

  private IEnumerator AsyncTrackApp(int waitFrames) {
    // Exits when a run is already pending or the full version is not installed. _lockAsyncTap
    // stops a second coroutine from opening the app twice.
    if (_lockAsyncTap || !SysUtilsProxy.AppIsInstalled(_afvUrl)) {
      yield break;
    }
    _lockAsyncTap = true;

    for (var i = 0; i < waitFrames; i++) {
      yield return null;
    }
    // A push notification received during the wait cancels the launch. After ten more frames both
    // flags are reset, so later runs can proceed.
    if (_pushOpened) {
      for (int i = 0; i < 10; i++) { yield return null; } 
      _pushOpened = false;
      _lockAsyncTap = false;
      yield break;
    }

    yield return null;
    DoOpenApp();

    _lockAsyncTap = false;
  }

  private void OnPushOpened(string message, Dictionary<string, object> data) {
    _pushOpened = true;
  }

  void DoOpenApp()
  {
    // Both checks run on every call, so the message, resume and startup paths all pass the same
    // remote flag and install test.
    if (RemoteSettings.GetBool(RS_key) && SysUtilsProxy.AppIsInstalled(_afvUrl))
    {
      GlobalSingletonBehaviour<AnalyticsService>.instance.TrackEvent(new RennoviaAnalyticsKey("fvs", "open").ToString(), new Dictionary<string, object>{{"timeSinceStartup", Time.realtimeSinceStartup}}); 
      SysUtilsProxy.OpenApp(_afvUrl, true);
    }
  }

  void OnAction()
  {
    DoOpenApp();
  }


  protected override void DoAwake() {
    var fvId = AppSettings.instance.appInfo.fullVersionAppId;
    if(string.IsNullOrEmpty(fvId) || fvId.Length < 9) {
      Object.Destroy(gameObject);
      return;
    }
    RS_key = new RennoviaAnalyticsKey("fvs", "enable").SetStore().ToString();
    Messenger.AddListener("mg_fvtOpen", OnAction);
    Messenger.AddListener<string, Dictionary<string, object>>("mg_pnsNotification", OnPushOpened);
    _afvUrl = AppSettings.instance.appInfo.GetFullVersionAppUrl();
    if(SysUtilsProxy.AppIsInstalled(_afvUrl)) {
      StartCoroutine(AsyncTrackApp(frameWaitAsync));
    }
  }

  protected override void DoDestroy() {
    if(Messenger.eventTable.ContainsKey("mg_pnsNotification"))
      Messenger.RemoveListener<string, Dictionary<string, object>>("mg_pnsNotification", OnPushOpened);
    if(Messenger.eventTable.ContainsKey("mg_fvtOpen"))
      Messenger.RemoveListener("mg_fvtOpen", OnAction);
    base.DoDestroy();
  }

  void OnApplicationPause(bool pauseStatus)
  {       
    if (!pauseStatus)
    {
      DoOpenApp();
    }
  }
}
