using System.IO;
using UnityEngine;
using Xunit;

// The rate prompt: GameController offering it on "end", RateUIViewManager counting the chances, the prompt's "yes"
// behind the gate, its closer on resume.
public class RatePromptTests : GameTest
{
    const string StorePage = "https://play.google.com/store/apps/details?id=com.example.alphabet";
    OpenUIView _container;
    GameObject _view, _yes, _no;

    // The game screen's rate container (an OpenUIView over the inactive prompt), as in the main scene.
    void Build()
    {
        EngineHost.Build(() =>
        {
            var c = new GameObject("RateUIViewContainer");
            c.SetActive(false);
            _container = c.AddComponent<OpenUIView>();
            _view = new GameObject("RateView");
            _view.transform.SetParent(c.transform, false);
            _view.SetActive(false);
            var close = _view.AddComponent<CloseUIView>();
            close.modeUIView = MageAppUIViewMode.ReviewView;
            _view.AddComponent<RateUIViewCloser>();
            _yes = new GameObject("Yes", typeof(BoxCollider));
            _yes.transform.SetParent(_view.transform, false);
            _yes.AddComponent<PreRateUIViewYesBtn>().closeComp = close;
            _no = new GameObject("No", typeof(BoxCollider));
            _no.transform.SetParent(_view.transform, false);
            _no.AddComponent<CloseUIView>().modeUIView = MageAppUIViewMode.ReviewView;
            _container.uiView = _view;
        });
        EngineHost.Frame();
    }

    // GameController on "end": asks the manager and, when it may show the prompt, activates the container.
    bool End()
    {
        bool shown = RateUIViewManager.TryToShowRateUIView(_container);
        if (shown) _container.gameObject.SetActive(true);
        EngineHost.Frame();
        Assert.Equal(shown, _view.activeSelf);
        return shown;
    }

    void Remote(string value) =>
        File.WriteAllText(Path.Combine(dataPath, "remote-settings.json"), "{\"uiview_rate_en\": \"" + value + "\"}");

    static AppState App => GlobalSingletonBehaviour<AppState>.instance;

    // The game on "end" (home): the prompt only after the character was drawn; the user rates in the store
    // (ma_raSuccess while the app is away), the prompt closes on resume and the start screen comes back.
    [Fact]
    public void TheGameOffersThePromptAfterADrawnCharacterUntilTheUserRates()
    {
        Remote("frequency=1");
        MainScene.Load();
        MainScene.TapLetter(1);
        EngineHost.Run(3f);
        MainScene.Tap("home");
        EngineHost.Run(0.5f);
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);
        EngineHost.Run(8f);
        Assert.NotNull(Object.FindObjectOfType<StartScreenController>());

        MainScene.TapLetter(1);
        MainScene.PlayUntil(() => ScenarioUtilsProxy.EndDrawVariableValue);
        MainScene.Tap("home");
        EngineHost.Run(0.5f);
        var prompt = GameObject.Find("RateView");
        Assert.NotNull(prompt);
        Assert.Equal(MageAppUIViewMode.ReviewView, App.uiViewMode);
        EngineHost.Pause(true);
        EngineHost.Pause(false);
        EngineHost.Frame();
        Assert.True(prompt.activeSelf);     // not rated: it stays

        EngineHost.Pause(true);
        Messenger.Broadcast("ma_raSuccess");
        Assert.True(RateUIViewManager.UserHasRatedThisApp);
        EngineHost.Pause(false);
        EngineHost.Run(8f);
        Assert.NotNull(Object.FindObjectOfType<StartScreenController>());
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);

        MainScene.TapLetter(2);
        EngineHost.Run(3f);
        MainScene.PlayUntil(() => ScenarioUtilsProxy.EndDrawVariableValue);
        MainScene.Tap("home");
        EngineHost.Run(0.5f);
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);
    }

    [Fact]
    public void EveryFourthChanceAcrossSessionsOffersThePromptAndYesGoesThroughTheGate()
    {
        Build();
        Assert.False(End());
        Assert.False(End());
        Restart();             // the count is kept across sessions
        Build();
        Assert.False(End());
        Assert.True(End());
        Assert.Equal(MageAppUIViewMode.ReviewView, App.uiViewMode);

        // "Yes" asks the gate: a failed gate opens nothing and rates nothing; a passed one opens the store page,
        // counts as rated and closes the prompt.
        Assert.True(MouseEmulator.TapCollider(_yes));
        Assert.True(App.isShowParentalGate);
        App.parentalGateSvc.AnswerGate(false);
        EngineHost.Frame();
        Assert.Empty(SysUtilsProxy.openedUrls);
        Assert.True(_view.activeSelf);
        Assert.False(RateUIViewManager.UserHasRatedThisApp);
        Assert.True(MouseEmulator.TapCollider(_yes));
        App.parentalGateSvc.AnswerGate(true);
        EngineHost.Frame();
        Assert.Equal(new[] { StorePage }, SysUtilsProxy.openedUrls);
        Assert.False(_view.activeSelf);
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);

        // Rated: no more prompts in the next session either.
        Restart();
        Build();
        for (int i = 0; i < 4; i++) Assert.False(End());
    }

    // Chances that must not count (TV, frequency 0), the remote frequency, the count starting again after the
    // prompt, "No".
    [Fact]
    public void OnlyCountedChancesOfTheRemoteFrequencyOpenThePrompt()
    {
        Build();
        Remote("frequency=0");
        Assert.False(End());
        Remote("frequency=2");
        SysUtilsProxy.isTV = true;
        Assert.False(End());
        SysUtilsProxy.isTV = false;
        Assert.False(End());
        Assert.True(End());

        Assert.True(MouseEmulator.TapCollider(_no));
        EngineHost.Frame();
        Assert.False(_view.activeSelf);
        Assert.False(RateUIViewManager.UserHasRatedThisApp);
        Assert.False(End());
        Assert.True(End());
    }
}
