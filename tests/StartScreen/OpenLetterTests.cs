/*
 * Drives the main scene through simulated taps and frames, checking what follows a letter tap: the
 * character's action, the analytics lines, the voice overlay's skip and complete reports, the
 * switch to the draw screen and the stored current letter. Each test starts with Load, which
 * counts scene loads in _loads, so a value of 2 means the launch plus the reload into the game
 * screen. Logged reads the recorded Analytics strings so that report fields can be checked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Events = UnityEngine.Analytics.Analytics;
using Object = UnityEngine.Object;

// A tap on a letter of the start screen's grid opens its game screen, through the voice loading overlay
// while the letter's voice clips are still downloading.
public class OpenLetterTests : GameTest
{
    /// <summary>
    /// Counts the calls of the callback that Load hands to Scenes.RegisterAll; the tests read it as
    /// the number of scene loads.
    /// </summary>
    int _loads;

    // The example's main scene after that much time (the start screen's own overlay counts for about 6.7 s).
    void Load(float seconds)
    {
        Scenes.RegisterAll(_ => _loads++);
        SceneManager.LoadScene(Scenes.Main);
        EngineHost.Run(seconds);
    }

    /// <summary>
    /// A true result only tells that the tap reached the collider; whether a letter opened is
    /// checked afterwards through the logs, the current letter and the screens.
    /// </summary>
    static bool Tap(GameObject obj) => MouseEmulator.TapCollider(obj);
    static bool TapLetter(int index) => Tap(Object.FindObjectsOfType<TouchOnLetter>().First(t => t.letterIndex == index).gameObject);
    static LoadMenuControll Overlay => Object.FindObjectOfType<LoadMenuControll>();
    static bool CloseOverlay() => Tap(Overlay.GetComponentInChildren<GenericButton>().gameObject);
    static MageAppUIViewMode Views => GlobalSingletonBehaviour<AppState>.instance.uiViewMode;
    static GameScreensSwitcher Switcher => Object.FindObjectOfType<GameScreensSwitcher>();
    static string[] Logged(string name) => Events.events.Where(e => e.StartsWith("Analytics: " + name + " ")).ToArray();

    [Fact]
    public void TappingAFreeLetterOpensItsGameScreenAndStoresItAsCurrent()
    {
        // Waiting 8 s gets past the start screen's own overlay, so the tap below is not blocked by
        // an open view.
        Load(8f);
        Assert.True(Switcher.startScreenObj.activeSelf);
        Assert.True(TapLetter(3));
        EngineHost.Run(0.1f);
        Assert.True(StartScreenController.lockTouch);
        // A copy of the character's grid action (ACT_3, its 1.2 s jump) plays before the letter opens.
        Assert.Contains(Object.FindObjectsOfType<ScenarioPlayer>(), p => p.name == "ACT_3(Clone)");
        Assert.Empty(Logged("Letters_en"));
        // 0.1 + 1.3 = 1.4 s, which is past the 1.2 s jump, so the unlock report is expected only
        // once the action has played.
        EngineHost.Run(1.3f);
        Assert.Equal(new[] { "Analytics: Letters_en unlocked=en_3" }, Logged("Letters_en"));
        EngineHost.Run(4f);
        Assert.True(Switcher.drawScreenObj.activeSelf);
        Assert.False(Switcher.startScreenObj.activeSelf);
        Assert.Equal(2, _loads);   // the launch and one reload
        Assert.Equal(3, GameProgress.GetCurrentLetterIndex());
        // After Restart the value is read back from prefs, which shows the current letter was
        // saved and not only held in memory.
        Restart();
        Assert.Equal(3, MgLocalPrefsWrapper.GetInt("currentLetter_en", 0));
    }

    [Fact]
    public void ClosingTheOverlayReportsASkipAndTheLetterOpensAtOnce()
    {
        Load(1f);
        Assert.True(CloseOverlay());   // the start screen's own overlay: the voice bundle is still downloading
        Assert.True(TapLetter(3));
        EngineHost.Run(1.5f);
        var overlay = Overlay;
        Assert.Equal("UIContainer", overlay.transform.parent.name);
        Assert.Equal(MageAppUIViewMode.SceneObjectView, Views);
        string shown = overlay.GetComponentInChildren<Text>().text;
        Assert.True(CloseOverlay());
        EngineHost.Frame();
        // A destroyed Unity object compares equal to null, so this checks that the overlay is gone
        // one frame after the close tap.
        Assert.True(overlay == null);
        Assert.Equal(MageAppUIViewMode.None, Views);
        Assert.StartsWith("Analytics: LoadMenu action=skip, time=", Logged("LoadMenu").Last());
        // The report carries the percentage shown when the overlay closed: a text of 37 % must end
        // the line with percentage=37.
        Assert.EndsWith("percentage=" + shown.Replace(" %", ""), Logged("LoadMenu").Last());
        EngineHost.Run(3f);
        Assert.True(Switcher.drawScreenObj.activeSelf);
        Assert.Equal(2, _loads);
        // Two skips are expected: the start screen's overlay, closed first, and this letter's
        // overlay.
        Assert.Equal(2, Logged("LoadMenu").Count(e => e.Contains("action=skip")));
    }

    // A download slower than the count: the count waits for it with the pencil and plug paused, then runs to 100.
    // The start screen's overlay, closed before, reports nothing more.
    [Fact]
    public void TheOverlayCountsWithTheDownloadThenCompletesAndOpensTheLetter()
    {
        // This slows the voice download so that the overlay's count catches up with it. It is
        // cleared in the finally so later tests download at normal speed.
        Environment.SetEnvironmentVariable(RENNOVIA.FileStorage.Client.DELAY_ENV, "20");
        try
        {
            Load(1f);
            Assert.True(CloseOverlay());
            EngineHost.Frame();
            Assert.True(TapLetter(3));
            while (Overlay == null && Time.time < 10f) EngineHost.Frame();   // the character's ACT scenario first, if playing
            var overlay = Overlay;
            var dp = AudioBundle.Instance.DownloadingProgress;
            Animation pencil = overlay.transform.Find("Pencil").GetComponent<Animation>(), plug = overlay.transform.Find("Plug").GetComponent<Animation>();
            var counts = new List<int>();
            bool paused = false, runningAgain = false;
            float start = Time.timeSinceLevelLoad;
            // Samples every frame until the overlay destroys itself. The 60 s cap makes a stuck
            // overlay fail the asserts below instead of hanging the test.
            while (overlay != null && Time.time < 60f)
            {
                string text = overlay.GetComponentInChildren<Text>().text;
                int percent = int.Parse(text.Replace(" %", ""));
                // Each shown value is kept once, so the list equals 1..100 only if the count never
                // skipped a value or went backwards.
                if (counts.Count == 0 || counts[counts.Count - 1] != percent) counts.Add(percent);
                if (!dp.isDone)
                    Assert.True(percent <= dp.progress * 100f + 1f, $"{percent} % shown at progress {dp.progress}");
                float speed = pencil["PENCIL"].speed;
                Assert.Equal(speed, plug["PLUG"].speed);
                paused |= speed == 0f;
                // This is set only when a speed of 1 follows an earlier pause, which shows that
                // the animations resumed.
                runningAgain |= paused && speed == 1f;
                Assert.False(Switcher.drawScreenObj.activeSelf);
                EngineHost.Frame();
            }
            float end = Time.timeSinceLevelLoad;
            Assert.True(overlay == null);
            Assert.Equal(Enumerable.Range(1, 100), counts);
            Assert.True(paused && runningAgain);
            Assert.Equal(MageAppUIViewMode.None, Views);
            var loadMenu = Logged("LoadMenu");
            Assert.Equal(2, loadMenu.Length);
            Assert.Contains("action=skip", loadMenu[0]);
            Assert.EndsWith("percentage=100", loadMenu[1]);
            Assert.StartsWith("Analytics: LoadMenu action=complete, time=", loadMenu[1]);
            // A line such as time=12.3, percentage=100 yields 12.3. InvariantCulture makes the dot
            // parse as the decimal separator on any machine.
            float time = float.Parse(loadMenu[1].Split("time=")[1].Split(',')[0], CultureInfo.InvariantCulture);
            // The reported time must match the overlay's measured lifetime within 0.1 s.
            Assert.InRange(time, end - start - 0.1f, end - start);
            EngineHost.Run(3f);
            Assert.True(Switcher.drawScreenObj.activeSelf);
            Assert.Equal(2, _loads);
            Assert.Single(Logged("LoadMenu"), e => e.Contains("complete"));
        }
        finally
        {
            Environment.SetEnvironmentVariable(RENNOVIA.FileStorage.Client.DELAY_ENV, null);
        }
    }

    [Fact]
    public void TapsAreIgnoredWhileAViewIsOpenTheGridIsDraggedOrTheStartScreenIsLocked()
    {
        Load(1f);
        Assert.True(TapLetter(3));   // the start screen's overlay is a view
        EngineHost.Run(7f);
        Assert.Equal(MageAppUIViewMode.None, Views);

        var grid = Object.FindObjectOfType<ScrollRectMT>();
        Assert.True(grid.BeginDrag());
        grid.Drag(new Vector2(0f, 50f));
        EngineHost.Frame();
        grid.EndDrag();
        Assert.True(TapLetter(3));
        EngineHost.Run(1f);

        var gate = GlobalSingletonBehaviour<AppState>.instance.parentalGateSvc;
        gate.CreateUIView(_ => { });
        Assert.True(TapLetter(3));
        gate.CloseGate();
        EngineHost.Run(0.5f);
        // None of the three taps opened a letter: there is no unlock report, the touch lock is
        // released and the current letter is still 1.
        Assert.Empty(Logged("Letters_en"));
        Assert.False(StartScreenController.lockTouch);
        Assert.Equal(1, GameProgress.GetCurrentLetterIndex());

        Assert.True(TapLetter(2));
        Assert.True(TapLetter(3));   // the first tap locked the start screen
        EngineHost.Run(4f);
        // Only letter 2 is reported and stored, so the second tap was dropped.
        Assert.Equal(new[] { "Analytics: Letters_en unlocked=en_2" }, Logged("Letters_en"));
        Assert.Equal(2, GameProgress.GetCurrentLetterIndex());
        Assert.True(Switcher.drawScreenObj.activeSelf);
    }
}
