// Stand-in for the studio's app framework: app state (language, view modes, locks), parental gate, language switchers.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppState : GlobalSingletonBehaviour<AppState>
{
    internal const string langPrefsKey = "mg_appLang";

    public MageAppUILang currentLang;
    public string currentLangStr;
    public MageAppUILang defaultLang;
    public MageAppUIViewMode uiViewMode;
    public bool lockWidgets;
    public MageAppAspectRatio aspect;
    public ParentalGateService parentalGateSvc = new ParentalGateService();

    public bool isShowUIView => uiViewMode != MageAppUIViewMode.None;
    public bool isShowParentalGate => parentalGateSvc.isPending;

    // Language: the one stored by the last switch (MgLocalPrefs "mg_appLang"), else the settings' ui.defaultLang, else en.
    protected override void DoAwake()
    {
        defaultLang = MgSettings.Get("ui", "defaultLang") is MageAppUILang d && d > MageAppUILang.@default ? d : MageAppUILang.en;
        currentLang = Enum.TryParse(MgLocalPrefs.instance[langPrefsKey], out MageAppUILang stored) && stored > MageAppUILang.@default
            ? stored : defaultLang;
        currentLangStr = currentLang.ConvertToString();
        aspect = MgUnityExtension.AspectOf((float)Screen.width / Screen.height);
    }

    // Host-facing language switch (the framework's language menu): @default means defaultLang; none and the current
    // language change nothing.
    public void SwitchLang(MageAppUILang lang)
    {
        if (lang == MageAppUILang.@default) lang = defaultLang;
        if (lang == MageAppUILang.none || lang == currentLang) return;
        currentLang = lang;
        currentLangStr = lang.ConvertToString();
        MgLocalPrefs.instance[langPrefsKey] = currentLangStr;
        MgLocalPrefs.instance.Save(false);
        Debug.Log("AppState: language " + currentLangStr);
        BaseLangSwitcherFI.SendChange(lang);
        Messenger.Broadcast(SendLangChangedEvent.langChangedMsg);
    }
}

public static class SendLangChangedEvent
{
    public static string langChangedMsg = "MageAppEvent.LangChanged";
}

// One gate at a time; it stays pending until the host answers it. Only AnswerGate(true) calls onSuccess.
public class ParentalGateService
{
    Action<object> _onSuccess, _onCancel, _onClose;

    public bool isPending { get; private set; }

    public void CreateUIView(Action<object> onSuccess, Action<object> onCancel = null, Action<object> onClose = null)
    {
        if (isPending)
        {
            Debug.LogWarning("ParentalGate: already open");
            return;
        }
        _onSuccess = onSuccess;
        _onCancel = onCancel;
        _onClose = onClose;
        isPending = true;
        Debug.Log("ParentalGate: open");
    }

    // Host-facing: the child's/adult's answer; false = failed the question (onCancel).
    public void AnswerGate(bool passed) => Finish(passed ? _onSuccess : _onCancel, passed ? "passed" : "failed");

    // Host-facing: the gate closed without an answer (onClose).
    public void CloseGate() => Finish(_onClose, "closed");

    void Finish(Action<object> callback, string how)
    {
        if (!isPending) return;
        isPending = false;
        _onSuccess = _onCancel = _onClose = null;
        Debug.Log("ParentalGate: " + how);
        callback?.Invoke(this);
    }
}

// Base of forms shown as a gate before leaving the app (exit confirmation).
public class BaseParentalGateController : MonoBehaviour
{
    protected bool _isDestroying;
}

// Runs DoInitAwake on Awake (by default: OnChangeLangUI with the current language) and OnChangeLangUI on each
// AppState.SwitchLang, while it lives (active or not).
public class BaseLangSwitcherFI : MonoBehaviour
{
    static readonly List<BaseLangSwitcherFI> _live = new List<BaseLangSwitcherFI>();

    static BaseLangSwitcherFI() { EngineHost.Resetting += () => _live.Clear(); }

    void Awake()
    {
        _live.Add(this);
        DoInitAwake();
    }

    void OnDestroy() => _live.Remove(this);

    protected virtual void DoInitAwake() => OnChangeLangUI(GlobalSingletonBehaviour<AppState>.instance.currentLang);

    protected virtual void OnChangeLangUI(MageAppUILang newLang) { }

    internal static void SendChange(MageAppUILang lang)
    {
        foreach (var s in _live.ToArray())
            if (s != null) s.OnChangeLangUI(lang);
    }
}
