/*
 * Plays the main scene to get saved paintings, then drives the start screen's clear button through
 * the parental gate. It checks the UI view mode, the view events recorded after Listen, the
 * saved-textures folder and the analytics actions. The helpers share one event list, and each tap
 * runs a frame so its effects are visible to the asserts.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

// The start screen's clear button (the example's main scene): the clear menu behind the gate, and clearing the
// saved paintings.
public class ClearDrawingsTests : GameTest
{
    /// <summary>
    /// Each entry is "event mode", for example "CreateUIView SceneObjectView", compared in order at
    /// the end of a test.
    /// </summary>
    readonly List<string> _messages = new List<string>();

    string Saved => Path.Combine(dataPath, "SavedTextures");
    static AppState App => GlobalSingletonBehaviour<AppState>.instance;
    static StartScreenController StartScreen => Object.FindObjectOfType<StartScreenController>();
    static GameObject Menu => GameObject.Find("ClearBtn").GetComponent<OpenClearMenu>().uiView;

    /// <summary>
    /// Called only after setup, so events raised while loading and playing stay out of the list.
    /// </summary>
    void Listen()
    {
        foreach (var m in new[] { "BeforeCreateUIView", "CancelCreateUIView", "CreateUIView", "CloseUIView" })
            Messenger.AddListener<MageAppUIViewMode>("MageAppUIViewEvent." + m, mode => _messages.Add(m + " " + mode));
    }

    static void Tap(string name)
    {
        Assert.True(MouseEmulator.TapCollider(GameObject.Find(name)));
        EngineHost.Frame();
    }

    [Fact]
    public void ClearingSavedPaintingsBehindTheGateEmptiesTheGrid()
    {
        MainScene.Load();
        MainScene.TapLetter(1);
        // Finishing letter 1 and going home saves a painting, and the asserts below prove there is
        // something to clear.
        EngineHost.Run(3f);
        MainScene.PlayUntil(() => ScenarioUtilsProxy.EndDrawVariableValue);
        MainScene.Tap("home");
        EngineHost.Run(8f);
        Assert.True(Directory.Exists(Saved));
        Assert.Contains(Object.FindObjectsOfType<ContourDrawable>(), d => d.UserPaintingExists);
        Listen();

        // A failed or closed gate takes the menu's bit back.
        Tap("ClearBtn");
        // The tap claims the view mode before the gate is answered, and a failed or closed gate
        // gives it back.
        Assert.Equal(MageAppUIViewMode.SceneObjectView, App.uiViewMode);
        App.parentalGateSvc.AnswerGate(false);
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);
        Tap("ClearBtn");
        App.parentalGateSvc.CloseGate();
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);
        Assert.False(Menu.activeSelf);
        // Each attempt that is turned back records Before and Cancel but never Create.
        Assert.Equal(new[] { "BeforeCreateUIView SceneObjectView", "CancelCreateUIView SceneObjectView",
            "BeforeCreateUIView SceneObjectView", "CancelCreateUIView SceneObjectView" }, _messages);

        Tap("ClearBtn");
        App.parentalGateSvc.AnswerGate(true);
        Assert.True(Menu.activeSelf);
        Assert.Equal(MageAppUIViewMode.SceneObjectView, App.uiViewMode);

        // "Yes": the paintings go and the start screen comes back with none.
        var before = StartScreen;
        Tap("ClearMenu/Yes");
        Assert.False(Directory.Exists(Saved));
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);
        EngineHost.Run(8f);
        // The old start screen is gone and a new one exists, so the screen was reloaded after
        // clearing.
        Assert.True(before == null && StartScreen != null);
        Assert.DoesNotContain(Object.FindObjectsOfType<ContourDrawable>(), d => d.UserPaintingExists || d.AverageColor.a > 0);
        // The action is the text after the last '='; each of the two turned-back attempts logs
        // touch then destroy, and the passed one logs touch, open, clear.
        Assert.Equal(new[] { "touch", "destroy", "touch", "destroy", "touch", "open", "clear" },
            Analytics.events.Where(e => e.StartsWith("Analytics: OpenClearMenu")).Select(e => e.Substring(e.LastIndexOf('=') + 1)));
    }

    [Fact]
    public void ClearingWithNothingSavedOnlyClosesTheMenu()
    {
        MainScene.Load();
        Listen();
        App.lockWidgets = true;         // locked widgets: the button does nothing
        Tap("ClearBtn");
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);
        App.lockWidgets = false;

        Tap("ClearBtn");
        App.parentalGateSvc.AnswerGate(true);
        Tap("ClearMenu/Yes");
        Assert.False(Menu.activeSelf);
        Assert.Equal(MageAppUIViewMode.None, App.uiViewMode);
        var before = StartScreen;
        EngineHost.Run(8f);
        // With nothing saved the same start screen survives, and the events show Create then Close
        // with no Cancel.
        Assert.Same(before, StartScreen);
        Assert.Equal(new[] { "BeforeCreateUIView SceneObjectView", "CreateUIView SceneObjectView", "CloseUIView SceneObjectView" }, _messages);
    }
}
