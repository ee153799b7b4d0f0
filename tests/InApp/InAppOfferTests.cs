using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

// The in-app offer behind a letter lock and, without in-app purchase, the full-version popup.
public class InAppOfferTests : GameTest
{
    const string Product = "com.example.alphabet.unlockall", FullApp = "com.example.alphabet.full";
    const string StoreLink = "https://play.google.com/store/apps/details?id=" + FullApp;

    GameObject _lock, _container;
    IAPUILockButtonWithUA _button;
    readonly List<string> _messages = new List<string>();

    // What the start screen holds once loaded (voice clips downloaded): the camera, the main in-app button over
    // its container, the voice controller and the lock StartScreenController puts over letter 7 (6 free); the
    // views' prefabs at the settings' paths.
    void Build(bool iap, bool gate = false)
    {
        AppSettings.instance.iap.enabled = iap;
        EngineHost.Build(() =>
        {
            var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            cam.GetComponent<Camera>().orthographicSize = 768f;
            var voice = new GameObject("MainVoiceController", typeof(AudioSource));
            voice.AddComponent<MainVoiceController>();

            var view = new GameObject("InApp_en");
            view.AddComponent<ScaleInappMenu>().contentSize = new Vector2(1024f, 768f);
            var autoAudio = view.AddComponent<InappAutoAudio>();
            autoAudio.audioSource = view.AddComponent<AudioSource>();
            EngineHost.RegisterResource("UI/Views/InApp_en", view);

            var popup = new GameObject("GetFullVersion_en");
            var buy = new GameObject("GetFullVersion", typeof(BoxCollider));
            buy.transform.SetParent(popup.transform, false);
            buy.AddComponent<GetFullVersionButton>().widgetSettings.parentalGate = gate;
            var close = new GameObject("Close", typeof(BoxCollider));
            close.transform.SetParent(popup.transform, false);
            close.AddComponent<GFVCloseView>();
            EngineHost.RegisterResource("UI/Views/GetFullVersion_en", popup);

            _container = new GameObject("InAppContainer");
            _button = new GameObject("MainInApp").AddComponent<IAPUILockButtonWithUA>();
            _button.productName = Product;
            _button.parentInAppUIView = _container;
            _lock = new GameObject("AlphabetItemLock", typeof(BoxCollider));
            var l = _lock.AddComponent<IAPUILetterLinkedLock>();
            l.letterIndex = 7;
            l.productId = Product;
        });
        Messenger.AddListener<bool>("mg_iapCloseUIView", b => _messages.Add("iapClose " + b));
        Messenger.AddListener<bool>("mg_gfvShowUIView", b => _messages.Add("gfvShow " + b));
        Messenger.AddListener("mg_gfvAfterCloseUIView", () => _messages.Add("gfvAfterClose"));
        AudioBundle.Instance.UpdateBundle();
        EngineHost.Run(3.5f);
    }

    static bool Tap(GameObject obj) => MouseEmulator.TapCollider(obj);
    static MageAppUIViewMode Views => GlobalSingletonBehaviour<AppState>.instance.uiViewMode;
    static GameObject Popup => GameObject.Find("GetFullVersion_en");

    [Fact]
    public void TappingALockOpensTheInAppViewAndTheLetterStaysLocked()
    {
        Build(iap: true);
        Assert.True(Tap(_lock));
        EngineHost.Run(0.6f);

        Assert.Contains("Analytics: rennovia.iap.lockTouch.google source=LOCK_letter_7, product=" + Product, Analytics.events);
        var view = _container.transform.Find("InApp_en");
        Assert.Equal(2f, view.localScale.x, 3);      // a 2048x1536 view over 1024x768 content
        var narration = view.GetComponent<AudioSource>();
        Assert.True(narration.isPlaying);
        var voice = Object.FindObjectOfType<MainVoiceController>().GetComponent<AudioSource>();
        Assert.Equal("MAIN_IN_APP", voice.clip.name);
        Assert.True(voice.isPlaying);

        // A second tap while the view is open reaches nothing; closing unbought fades both voices, lock kept.
        Assert.True(Tap(_lock));
        Assert.Single(Object.FindObjectsOfType<ScaleInappMenu>());
        IAPUILockButton.ClosePurchaseView();
        EngineHost.Frame();
        Assert.True(narration.volume < 1f);
        EngineHost.Run(1f);
        Assert.False(voice.isPlaying);
        Assert.True(_lock != null);

        // Only a purchase takes the lock away.
        IAPUILockButton.MarkBought(Product);
        EngineHost.Run(0.1f);
        Assert.True(_lock == null);
    }

    // In the main scene the tap on letter 7's item lands on the lock in front of it.
    [Fact]
    public void TappingALockedLettersItemOpensThePurchaseViewNotTheLetter()
    {
        MainScene.Load();
        MainScene.TapLetter(7);
        Assert.True(Views.HasFlag(MageAppUIViewMode.InAppView));
        Assert.DoesNotContain(Analytics.events, e => e.StartsWith("Analytics: Letters_en"));
        Assert.Contains(Object.FindObjectsOfType<IAPUILetterLinkedLock>(), l => l.letterIndex == 7);
        Assert.True(Object.FindObjectOfType<GameScreensSwitcher>().startScreenObj.activeSelf);
    }

    [Fact]
    public void ThePopupOpensOnceAndClosesAfterTheWait()
    {
        Build(iap: false);
        Assert.True(Tap(_lock));
        Tap(_lock);
        EngineHost.Frame();
        Assert.Single(Object.FindObjectsOfType<GFVCloseView>());
        Assert.Equal(_container.transform, Popup.transform.parent);
        Assert.True(Views.HasFlag(MageAppUIViewMode.BuyFullVersionView));
        Assert.Equal(new[] { "gfvShow True" }, _messages);
        _messages.Clear();

        // Close: a double tap sends one close; the popup stays for timeWaitBeforeClose (0.2 s), then goes,
        // and the after-close message is passed on as the in-app view's close.
        var close = Popup.transform.Find("Close").gameObject;
        Assert.True(Tap(close));
        Tap(close);
        EngineHost.Run(0.1f);
        Assert.NotNull(Popup);
        EngineHost.Run(0.2f);
        Assert.Null(Popup);
        Assert.Equal(MageAppUIViewMode.None, Views);
        Assert.Equal(new[] { "gfvAfterClose", "iapClose False" }, _messages);
        _messages.Clear();

        // The controller itself keeps one popup: a second request while one is open is refused.
        Messenger.Broadcast<GameObject, GameObject>("mg_gfvCreateUIView", _container, null);
        Messenger.Broadcast<GameObject, GameObject>("mg_gfvCreateUIView", _container, null);
        EngineHost.Frame();
        Assert.Single(Object.FindObjectsOfType<GFVCloseView>());
        Assert.Equal(new[] { "gfvShow True", "gfvShow False" }, _messages);

        // The back key closes it, but not while the parental gate shows.
        GlobalSingletonBehaviour<AppState>.instance.parentalGateSvc.CreateUIView(p => { });
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(0.5f);
        Assert.NotNull(Popup);
        GlobalSingletonBehaviour<AppState>.instance.parentalGateSvc.CloseGate();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(0.5f);
        Assert.Null(Popup);
        Assert.True(_lock != null);
    }

    [Fact]
    public void TheStoreLinkOpensOnlyAfterTheGatePasses()
    {
        Build(iap: false, gate: true);
        Tap(_lock);
        EngineHost.Frame();
        var gate = GlobalSingletonBehaviour<AppState>.instance.parentalGateSvc;
        var buy = Popup.transform.Find("GetFullVersion").gameObject;

        Assert.True(Tap(buy));
        Assert.True(gate.isPending);
        gate.AnswerGate(false);
        Tap(buy);
        gate.CloseGate();
        EngineHost.Run(0.5f);
        Assert.Empty(SysUtilsProxy.openedUrls);
        Assert.NotNull(Popup);

        Tap(buy);
        gate.AnswerGate(true);
        EngineHost.Run(0.5f);
        Assert.Equal(new[] { StoreLink }, SysUtilsProxy.openedUrls);
        Assert.Null(Popup);

        // With the full app installed the button hands over (mg_fvtOpen) instead: no gate, no store.
        var handedOver = 0;
        Messenger.AddListener("mg_fvtOpen", () => handedOver++);
        SysUtilsProxy.installedApps.Add(FullApp);
        Tap(_lock);
        EngineHost.Frame();
        Tap(Popup.transform.Find("GetFullVersion").gameObject);
        Assert.Equal(1, handedOver);
        Assert.False(gate.isPending);
        Assert.Single(SysUtilsProxy.openedUrls);
    }

    // The hand-off to an installed full version: a few frames after start and on every resume, only while the
    // remote switch is on, and not at the start a push opened.
    [Fact]
    public void TheFullVersionTakesOverOnStartAndResumeUnlessAPushOpenedTheApp()
    {
        var settings = Path.Combine(dataPath, "remote-settings.json");
        File.WriteAllText(settings, "{\"rennovia.fvs.enable.google\": true}");
        SysUtilsProxy.installedApps.Add(FullApp);
        FVTSwitchAppController.Run();
        EngineHost.Run(0.5f);
        Assert.Equal(new[] { FullApp }, SysUtilsProxy.openedUrls);
        EngineHost.Pause(true);
        EngineHost.Pause(false);
        Assert.Equal(2, SysUtilsProxy.openedUrls.Count);

        Restart();
        SysUtilsProxy.installedApps.Add(FullApp);
        FVTSwitchAppController.Run();
        EngineHost.Frame();
        Messenger.Broadcast<string, Dictionary<string, object>>("mg_pnsNotification", "push", new Dictionary<string, object>());
        EngineHost.Run(1f);
        Assert.Empty(SysUtilsProxy.openedUrls);

        File.WriteAllText(settings, "{\"rennovia.fvs.enable.google\": false}");
        EngineHost.Pause(false);
        Assert.Empty(SysUtilsProxy.openedUrls);
        SysUtilsProxy.installedApps.Clear();
        File.WriteAllText(settings, "{\"rennovia.fvs.enable.google\": true}");
        EngineHost.Pause(false);
        Assert.Empty(SysUtilsProxy.openedUrls);
    }
}
