// Stand-in for the studio's app framework: button widgets, UI view open/close buttons, the in-app purchase lock (billing stand-in).
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WidgetSettings
{
    public bool canExecute = true;
    public bool parentalGate;
}

// Touch() (a host tap on its collider arrives as OnMouseDownMT) runs DoBreakTouch and, unless it answers true,
// plays the click and runs DoTouch. A disabled widget ignores touches.
public class ButtonWidget : MonoBehaviour
{
    public WidgetSettings widgetSettings = new WidgetSettings();

    void Awake() => DoAwake();
    void OnDestroy() => DoDestroy();
    void OnMouseDownMT() => Touch();

    public void Touch()
    {
        if (!enabled || DoBreakTouch()) return;
        MgAudioHelper.Click();
        DoTouch();
    }

    protected virtual void DoAwake() { }
    protected virtual void DoDestroy() { }
    protected virtual void DoTouch() { }

    // Blocked when the settings forbid it, widgets are locked or a parental gate is open.
    protected virtual bool DoBreakTouch()
    {
        var app = GlobalSingletonBehaviour<AppState>.instance;
        return (widgetSettings != null && !widgetSettings.canExecute) || app.lockWidgets || app.isShowParentalGate;
    }

    // Opens the link on the device (recorded in SysUtilsProxy.openedUrls) and logs who opened it.
    public void OpenUriWithAudit(string uri)
    {
        Debug.Log("OpenUriWithAudit: " + name + " -> " + uri);
        SysUtilsProxy.OpenUrl(uri);
    }
}

public class BaseSelectedButtonWidget : ButtonWidget
{
    protected override void DoTouch() => DoAction();
    protected virtual void DoAction() { }
}

// Marks a view object opened by OpenUIView: its view-mode bit and whether it was instantiated.
internal sealed class UIViewState : MonoBehaviour
{
    public MageAppUIViewMode mode;
    public bool instantiated;
}

// Opens its view: the object the host wires in uiView (activated), else an instance of the Resources prefab
// uriUIView under parentUIView; sets its view-mode bit and broadcasts MageAppUIViewEvent.CreateUIView (mode).
public class OpenUIView : ButtonWidget
{
    public MageAppUIViewMode modeUIView;
    public GameObject uiView;
    public string uriUIView;
    public Transform parentUIView;

    protected override void DoTouch()
    {
        if (widgetSettings != null && widgetSettings.parentalGate)
            GlobalSingletonBehaviour<AppState>.instance.parentalGateSvc.CreateUIView(p => OnAction());
        else
            OnAction();
    }

    protected void OnAction()
    {
        var view = uiView;
        bool instantiated = false;
        if (view == null && !string.IsNullOrEmpty(uriUIView))
        {
            var prefab = Resources.Load<GameObject>(uriUIView);
            if (prefab != null)
            {
                view = Instantiate(prefab, parentUIView);
                view.name = prefab.name;
                instantiated = true;
            }
        }
        if (view == null)
        {
            Debug.LogWarning("OpenUIView " + name + ": no view to open (" + uriUIView + ")");
            return;
        }
        var state = view.GetComponent<UIViewState>();
        if (state == null) state = view.AddComponent<UIViewState>();
        state.mode = modeUIView;
        state.instantiated = instantiated;
        view.SetActive(true);
        GlobalSingletonBehaviour<AppState>.instance.uiViewMode |= modeUIView;
        Messenger.Broadcast("MageAppUIViewEvent.CreateUIView", modeUIView);
    }
}

// Closes the view it sits in (the nearest OpenUIView-opened parent: destroyed if instantiated, else deactivated;
// outside one: uiView, else its root object, destroyed, with its own modeUIView), clears the view's bit and
// broadcasts MageAppUIViewEvent.CloseUIView (mode).
public class CloseUIView : ButtonWidget
{
    public MageAppUIViewMode modeUIView;
    public GameObject uiView;

    protected override void DoTouch()
    {
        var states = GetComponentsInParent<UIViewState>(true);
        var state = states.Length > 0 ? states[0] : null;
        var mode = state != null ? state.mode : modeUIView;
        GameObject view;
        if (state != null) view = state.gameObject;
        else if (uiView != null) view = uiView;
        else
        {
            var t = transform;
            while (t.parent != null) t = t.parent;
            view = t.gameObject;
        }
        GlobalSingletonBehaviour<AppState>.instance.uiViewMode &= ~mode;
        if (state != null && !state.instantiated) view.SetActive(false);
        else Destroy(view);
        Messenger.Broadcast("MageAppUIViewEvent.CloseUIView", mode);
    }
}

// The in-app purchase lock. Billing stand-in: nothing is bought unless MarkBought (a test's own call) says so.
// A touch on a lock whose product is not bought opens the purchase view: the settings' iap.uiViewMode bit
// (default InAppView), an instance of the view prefab iap.uriPrefabs names for the current language (else the
// default language) under parentInAppUIView, and "mg_iapCreateUIView" (productName, parentInAppUIView); it stays
// open until the host calls ClosePurchaseView, which clears the bit, broadcasts "mg_iapCloseUIView" (whether
// something was bought) and destroys the view iap.timeWaitBeforeClose later.
public class IAPUILockButton : ButtonWidget
{
    public string productName;
    public GameObject parentInAppUIView;

    static readonly HashSet<string> _bought = new HashSet<string>();
    static bool _viewOpen, _boughtInView;
    static MageAppUIViewMode _viewMode;
    static GameObject _view;

    static IAPUILockButton() { EngineHost.Resetting += () => { _bought.Clear(); _viewOpen = _boughtInView = false; }; }

    public static bool IsBought(string productId) => !string.IsNullOrEmpty(productId) && _bought.Contains(productId);

    public static void MarkBought(string productId)
    {
        _bought.Add(productId);
        if (_viewOpen) _boughtInView = true;
    }

    public static void ClosePurchaseView()
    {
        if (!_viewOpen) return;
        _viewOpen = false;
        GlobalSingletonBehaviour<AppState>.instance.uiViewMode &= ~_viewMode;
        Debug.Log("IAP: purchase view closed" + (_boughtInView ? " (bought)" : ""));
        Messenger.Broadcast("mg_iapCloseUIView", _boughtInView);
        if (_view != null) Destroy(_view, MgSettings.Get("iap", "timeWaitBeforeClose") is float t ? t : 0.2f);
        _view = null;
    }

    protected override bool DoBreakTouch() => base.DoBreakTouch() || _viewOpen || IsBought(productName);

    // A lock whose product is bought leaves the scene (GameController offers the in-app view only while one is there).
    void Update() { if (IsBought(productName)) gameObject.SetActive(false); }

    protected override void DoTouch()
    {
        _viewMode = MgSettings.Get("iap", "uiViewMode") is MageAppUIViewMode m && m != MageAppUIViewMode.None ? m : MageAppUIViewMode.InAppView;
        _viewOpen = true;
        _boughtInView = false;
        var app = GlobalSingletonBehaviour<AppState>.instance;
        app.uiViewMode |= _viewMode;
        var uri = (MgSettings.Get("iap", "uriPrefabs") as Dictionary<MageAppUILang, string>)?.SafeGetByDefKey(app.currentLang, app.defaultLang);
        var prefab = string.IsNullOrEmpty(uri) ? null : Resources.Load<GameObject>(uri);
        if (prefab != null)
        {
            _view = Instantiate(prefab, parentInAppUIView != null ? parentInAppUIView.transform : null);
            _view.name = prefab.name;
        }
        Debug.Log("IAP: purchase view for " + productName + " (not bought)");
        Messenger.Broadcast("mg_iapCreateUIView", productName, parentInAppUIView);
    }
}

// Places its object on a corner / edge of the camera's view (default Camera.main) plus the offset for the screen's
// aspect (Aspect16by9 entry on 16:9 screens when present, else AspectOthers) and, with applyScaleCoef, scales it
// by the scaleCoef entry of the aspect (else AspectOthers); redone every frame.
public class AnchorWidget : MonoBehaviour
{
    public enum AnchorType { TopLeft, TopMidle, TopRight, LeftMidle, Center, RightMidle, BottomLeft, BottomMidle, BottomRight }

    public AnchorType anchor;
    public Camera anchorCamera;
    public Dictionary<MageAppAspectRatio, Vector3> offset = new Dictionary<MageAppAspectRatio, Vector3>();
    public bool applyScaleCoef;
    public Dictionary<MageAppAspectRatio, Vector3> scaleCoef = new Dictionary<MageAppAspectRatio, Vector3>();

    void Start() => Apply();
    void LateUpdate() => Apply();

    void Apply()
    {
        var cam = anchorCamera != null ? anchorCamera : Camera.main;
        if (cam == null) return;
        var aspect = cam.GetAspectRatio();
        float h = cam.orthographicSize, w = h * cam.aspect;
        int i = (int)anchor;
        var c = cam.transform.position;
        var pos = new Vector3(c.x + (i % 3 - 1) * w, c.y + (1 - i / 3) * h, transform.position.z);
        var key = aspect == MageAppAspectRatio.Aspect16by9 && offset.ContainsKey(MageAppAspectRatio.Aspect16by9)
            ? MageAppAspectRatio.Aspect16by9 : MageAppAspectRatio.AspectOthers;
        transform.position = pos + offset.SafeGet(key, Vector3.zero);
        if (applyScaleCoef && scaleCoef.Count > 0)
        {
            var k = scaleCoef.ContainsKey(aspect) ? aspect : MageAppAspectRatio.AspectOthers;
            if (scaleCoef.TryGetValue(k, out var s)) transform.localScale = new Vector3(s.x, s.y, transform.localScale.z);
        }
    }
}
