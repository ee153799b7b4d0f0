/*
 * A singleton that owns at most one Get Full Version view and is driven by messages.
 * mg_gfvCreateUIView builds the view from a prefab chosen by language and replies with
 * mg_gfvShowUIView carrying true or false. mg_gfvCloseUIView destroys the view after a configured
 * delay and then broadcasts mg_gfvAfterCloseUIView. While the view exists, its mode flags are ORed
 * into AppState's uiViewMode; they are removed on release. The sending object is kept so other
 * callers, such as the full-version button, can read it.
 */
using RENNOVIA;
using UnityEngine;

public class GFVController : GlobalSingletonBehaviour<GFVController> {

  private GameObject _gfvUIViewInstance;
  private MageAppUIViewMode _gfvUIViewMode;
  private GameObject _senderEvent;
  private bool __isclosing;

  private bool CreateUIView(GameObject parentUIView, GameObject sender) {
    // A view already exists or its mode flags are still set, so creation is refused and the
    // listener receives false.
    if(_gfvUIViewInstance != null || _gfvUIViewMode != MageAppUIViewMode.None) {
      return false;
    }
    var prefabs = AppSettings.instance.iap.getFullVersionUriPrefabs;
    var uri = prefabs.SafeGetByDefKey(GlobalSingletonBehaviour<AppState>.instance.currentLang, AppSettings.instance.ui.defaultLang);
    var prefab = Resources.Load(uri) as GameObject; 
    if(prefab == null) {
      return false;
    }
    _gfvUIViewInstance = Instantiate(prefab);
    _gfvUIViewMode = AppSettings.instance.iap.getFullVersionViewMode;
    GlobalSingletonBehaviour<AppState>.instance.uiViewMode |= _gfvUIViewMode;
    _gfvUIViewInstance.name = prefab.name;
    _senderEvent = sender;
    if(parentUIView) {
      // Setting parent keeps the world position, so the prefab's local position and scale are
      // copied back to place the view inside its parent.
      _gfvUIViewInstance.transform.parent = parentUIView.transform;
      _gfvUIViewInstance.transform.localPosition = prefab.transform.localPosition;
      _gfvUIViewInstance.transform.localScale = prefab.transform.localScale;
    }
    return true;
  }

  private void OnCreateUIView(GameObject parentUIView, GameObject sender = null) {
    var isSuccess = CreateUIView(parentUIView, sender);
    Messenger.Broadcast("mg_gfvShowUIView", isSuccess);
  }

  public bool isClosingView => __isclosing;

  private void OnCloseUIView() {    
    if(__isclosing || _gfvUIViewInstance == null) {
      return;
    }
    // Set before the delay, so close requests made during the wait are dropped. It is cleared only
    // after the release has run.
    __isclosing = true;
    var settings = AppSettings.instance.iap;
    StartCoroutine(
      MgCoroutineHelper.WaitThenCallback(
        settings.timeWaitBeforeClose,
        () => {
          var isSuccess = RealaseUIView();
          if(isSuccess) {
            Messenger.Broadcast("mg_gfvAfterCloseUIView");
          } 
          __isclosing = false;
        }
      )
    );
  }

  public bool RealaseUIView() {
    _senderEvent = null;
    GlobalSingletonBehaviour<AppState>.instance.uiViewMode &= ~_gfvUIViewMode;
    // True only when a non-None mode was applied at creation. A false result suppresses
    // mg_gfvAfterCloseUIView.
    var result = _gfvUIViewMode != MageAppUIViewMode.None;
    _gfvUIViewMode = default(MageAppUIViewMode);
    if(_gfvUIViewInstance != null) {
      Destroy(_gfvUIViewInstance);
      _gfvUIViewInstance = null;
    }
    return result;
  }

  public GameObject senderEvent => _senderEvent;

  protected override void DoAwake() {
    Messenger.AddListener<GameObject, GameObject>("mg_gfvCreateUIView", OnCreateUIView);
    Messenger.AddListener("mg_gfvCloseUIView", OnCloseUIView);    
  }

  protected override void DoDestroy() {
    if(Messenger.eventTable.ContainsKey("mg_gfvCreateUIView")) {
      Messenger.RemoveListener<GameObject, GameObject>("mg_gfvCreateUIView", OnCreateUIView);
    }
    if(Messenger.eventTable.ContainsKey("mg_gfvCloseUIView")) {
      Messenger.RemoveListener("mg_gfvCloseUIView", OnCloseUIView);
    }
  }

}
