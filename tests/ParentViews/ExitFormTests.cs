using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

// The back key on the start screen (the example's main scene) and the exit form it opens.
public class ExitFormTests : GameTest
{
    const string Event = "Analytics: rennovia.as.butExit.google action=";

    static void Escape()
    {
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        EngineHost.Frame();
    }

    static ExitFormControllerUni[] Forms => Object.FindObjectsOfType<ExitFormControllerUni>();
    static bool Tap(string answer) => MouseEmulator.TapCollider(Forms.Single().transform.Find(answer).gameObject);
    static string[] Exits => Analytics.events.Where(e => e.StartsWith(Event)).ToArray();
    static AppState App => GlobalSingletonBehaviour<AppState>.instance;

    [Fact]
    public void EscapeOpensTheFormAndOnlyItsFirstAnswerCounts()
    {
        MainScene.Load();
        Escape();
        Assert.Single(Forms);
        Assert.Equal(MageAppUIViewMode.DummyView, App.uiViewMode);
        Assert.False(TouchKit.gestureRecognizersEnabled);
        Assert.Equal(new[] { Event + "open" }, Exits);
        Escape();                       // the form is a view: the key leaves it alone
        Assert.Single(Forms);

        // "Close" then "Exit" at once: the form closes, the game goes on.
        Assert.True(Tap("CloseForm"));
        Assert.True(Tap("ExitGame"));
        EngineHost.Frame();
        Assert.False(EngineHost.quit);
        Assert.Empty(Forms);
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);
        Assert.True(TouchKit.gestureRecognizersEnabled);
        Assert.Equal(new[] { Event + "open", Event + "close" }, Exits);

        // "Exit" then "Close": the application quits and the form stays.
        Escape();
        Assert.True(Tap("ExitGame"));
        Assert.True(Tap("CloseForm"));
        EngineHost.Frame();
        Assert.True(EngineHost.quit);
        Assert.Single(Forms);
        Assert.Equal(new[] { Event + "open", Event + "close", Event + "open", Event + "exit" }, Exits);
    }

    // The game screen takes the key itself; under the parental gate or once disabled the key does nothing.
    [Fact]
    public void EscapeGoesToItsListenerAndNowhereUnderTheGateOrWhenDisabled()
    {
        MainScene.Load();
        int heard = 0;
        Callback listener = () => heard++;
        Messenger.AddListener(EscapeBtnProcessor.escapeTriggeredMsg, listener);
        Escape();
        Assert.Equal(1, heard);
        Messenger.RemoveListener(EscapeBtnProcessor.escapeTriggeredMsg, listener);

        App.parentalGateSvc.CreateUIView(_ => { });
        Escape();
        App.parentalGateSvc.CloseGate();
        EscapeBtnProcessor.Enable(false);
        Escape();
        Assert.Empty(Forms);
        Assert.Equal(1, heard);

        EscapeBtnProcessor.Enable(true);
        Escape();
        Assert.Single(Forms);
    }
}
