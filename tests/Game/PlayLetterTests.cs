using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Playing a letter on the game screen (GameController), in the example's main scene.
public class PlayLetterTests : GameTest
{
    readonly List<string> _seen = new List<string>();

    public PlayLetterTests() => Messenger.broadcasting += (n, a) => _seen.Add(a.Length == 0 ? n : n + " " + a[0]);

    static GameController Game => Object.FindObjectOfType<GameController>();
    static bool Home => Object.FindObjectOfType<GameScreensSwitcher>().startScreenObj.activeInHierarchy;
    static MageAppUIViewMode Views => GlobalSingletonBehaviour<AppState>.instance.uiViewMode;
    static string[] Lines(GameObject scenario) => scenario.GetComponent<ScenarioPlayer>().source_code.lines;
    static string[] Lines(string characterChild) => Lines(Game.persContainerTr.GetChild(0).Find(characterChild).gameObject);
    static List<string> Events => UnityEngine.Analytics.Analytics.events;
    int Count(string message) => _seen.Count(m => m == message);

    // A tap on the grid once the start screen is ready (its loading overlay counts the voice download).
    static void Open(int letter)
    {
        if (Game == null) EngineHost.Run(6f);
        MainScene.TapLetter(letter);
        MainScene.PlayUntil(() => Game != null);
    }

    static void Stop(string command)
    {
        Messenger.Broadcast<string>("StopGame", command);  // what the home and arrow buttons send
        EngineHost.Run(2f);
    }

    [Fact]
    public void TheFirstLetterPlaysIntroCharacterLetterAndDanceUntilNextMovesToTheNextLetter()
    {
        MainScene.Load();
        Open(1);
        // Empty progress: the intro first; the drawing then starts from the intro's label.
        Assert.True(Game.gameIntroScenObj.activeSelf);
        Assert.False(Game.persContainerTr.GetChild(0).Find("DRAW").gameObject.activeSelf);
        Assert.Equal("goto @gameIntro", Lines("DRAW")[0]);
        Assert.Contains("wait 2.9", Lines(Game.letterScenarioObj));   // A_02 (2.5 s) + 0.7 - 0.5 is below 2.9
        MainScene.PlayUntil(() => Count("RegisterLetter") == 1);
        Assert.True(GameProgress.GetLetterProgress(1));
        MainScene.PlayUntil(() => Count("LetterStopped") == 1);
        EngineHost.Frame();
        // The dance is a running copy of PLAY; the letter plays again after it.
        Assert.Equal(new[] { "PLAY(Clone)" }, Object.FindObjectsOfType<ScenarioPlayer>().Select(s => s.name));
        MainScene.PlayUntil(() => Count("LetterStopped") == 2);
        Assert.Equal(new[] { "FinishedGameIntro", "RegisterLetter", "BeforeDrawingLetter", "StartDrawingLetter", "AfterDrawingLetter",
            "LetterStopped", "AfterDrawingLetter", "LetterStopped" }, _seen.Where(m => !m.StartsWith("LA_")));

        // "next", then a second stop that must change nothing.
        MainScene.Tap("arrow");
        EngineHost.Frame();
        Stop("next");
        Assert.Equal(2, GameProgress.GetCurrentLetterIndex());
        Assert.Equal("Pers_B(Clone)", Game.persContainerTr.GetChild(0).name);
        Assert.NotEqual("goto @gameIntro", Lines("DRAW")[0]);
        Restart();
        Assert.Equal(2, GameProgress.GetCurrentLetterIndex());
    }

    // A done letter opens on the mode menu, which waits for the player's tap: the character's drawing, or the letter.
    [Fact]
    public void ADoneLetterWaitsForTheChoiceOfTheCharacterOrTheLetter()
    {
        Painted("Pers_A");
        MainScene.Load();
        foreach (var (choice, mode) in new[] { (1, "draw_pers_btn"), (2, "draw_letter_btn") })
        {
            Open(1);
            EngineHost.Run(4f);
            Assert.True(Game.chooseModeScenObj.activeSelf);
            Assert.Equal(choice - 1, Events.Count(e => e.Contains("GameMode touch")));
            ScenarioPlayer.SetIntVar("[modeChoice]", choice);   // what the menu's button sets
            EngineHost.Run(2f);
            Assert.Contains("Analytics: GameMode touch=" + mode, Events);
            if (choice == 1) MainScene.PlayUntil(() => Game.persContainerTr.GetComponentsInChildren<ContourDrawable>().Contains(ScenarioStages.Stage_Draw.Current));
            else MainScene.PlayUntil(() => _seen.Contains("StartDrawingLetter"));
            Stop("end");
        }
    }

    // Input made here: letter A with intro index 12 (two-digit clip indexes), the lengths of its clips, and a DRAW
    // scenario with the character's intro voice (A_10) before the focus camera line; letter B done, so no intro.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ScenariosGetTheLettersVoiceIndexesWaitsAndInserts(bool voices)
    {
        var voice = Path.Combine(dataPath, "store", "OVH", "voice");
        Directory.CreateDirectory(voice);
        File.WriteAllText(Path.Combine(voice, "en.json"),
            "{ \"A_01\": 3.0, \"A_10\": 5.0, \"A_11\": 3.3, \"A_13\": 1.5, \"MAIN_HINT\": 2.5, \"MAIN_NEXT_PERS\": 2.0 }");
        Environment.SetEnvironmentVariable(RENNOVIA.FileStorage.Client.STORAGE_ENV, Path.Combine(dataPath, "store"));
        Painted("Pers_B");
        MgLocalPrefsWrapper.SaveBool("persVoiceoverEnabled", voices);
        var a = AlphabetsData.GetAlphabet(MageAppUILang.en).letters[0];
        try
        {
            a.intro = 12;
            Scenes.RegisterAll();
            EngineHost.RegisterScene(Scenes.Main, () =>
            {
                Scenes.BuildMain();
                var gc = Object.FindObjectOfType<GameScreensSwitcher>().drawScreenObj.GetComponent<GameController>();
                gc.persPoolTr.Find("Pers_A/DRAW").GetComponent<ScenarioPlayer>().source_code.lines = new[]
                {
                    "voiceB A_01", "nested &object=3", "voiceB A_10", "wait 0.5", "anim JUMP &object=2 time=1", "anim DANCE &object=2 time=3.5 async",
                    "camanim supercustom", "", "voiceB A_02", "draw &object=2", "if [voiceVolume]", "voiceB A_04", "[endDraw] := 1", "", "wait 1",
                };
            });
            SceneManager.LoadScene(Scenes.Main);
            EngineHost.Run(8f);
            Open(1);
        }
        finally
        {
            a.intro = 3;
            Environment.SetEnvironmentVariable(RENNOVIA.FileStorage.Client.STORAGE_ENV, null);
        }
        var g = Game;
        // Letter: wait max(A_11 + 0.7 - 0.5, 2.9), then A_12; A_13 after the drawing.
        Assert.Equal(new[] { "if [letterShown] == 1", "goto @replay", "broadcast BeforeDrawingLetter", "wait 3.5", "voiceB A_12",
            "setactive 1 &object=[Contour]", "broadcast StartDrawingLetter", "draw &object=[Contour]", "[letterShown] := 1", "@replay",
            "voiceB A_13", "broadcast AfterDrawingLetter", "wait 1.5", "nested &object=0", "broadcast LetterStopped" }, Lines(g.letterScenarioObj));
        Assert.Equal(4f, Object.FindObjectOfType<LetterParticleEffects>().showLetterDuration);
        // Next letter: A_13 + 0.2, the "next character" phrase, counted only with voices on.
        Assert.Equal(new[] { "wait 1.7", "setactive 1 &object=0", "voiceB MAIN_NEXT_PERS" }
            .Concat(voices ? new[] { "[nextVoiceoverCounter] := [nextVoiceoverCounter] + 1" } : new string[0]), Lines(g.nextLetterScenObj));
        // Hint: the character's "_02" voice moves here (sync) and the language's hint voice takes the second marker.
        Assert.Equal(new[] { "setactive 1 &object=0", "setactive 1 &object=1", "voiceB A_02 sync=1", "wait 0.2", "voiceB MAIN_HINT", "wait 3" },
            Lines(g.persAnimHintScenObj));
        // DRAW: A_01 + 0.2 (+ 0.9 with voices off) before "nested"; 30% of A_10 (5 s) two lines below it (0 with
        // voices off); after the camera line what the voice outlasts the waits and anims (5 - max(0.5 + 1 + 1.5,
        // 3.5) = 1.5), or with voices off the parallel anims' excess rounded up to 0.2; then the camera line made
        // async in numCamDuration (0.9 s) on the line after, and 0.9 - 0.4; the hint shown in place of "_02" and
        // hidden above the voice's "if"; RegisterLetter two lines below the end-draw line.
        Assert.Equal(new[] { "voiceB A_01", voices ? "wait 3.2" : "wait 4.1", "nested &object=3", "voiceB A_10", "wait 0.5",
            voices ? "wait 1.5" : "wait 0", "anim JUMP &object=2 time=1", "anim DANCE &object=2 time=3.5 async", "camanim supercustom",
            voices ? "wait 1.5" : "wait 0.2", "camanim supercustom time=0.9 async", "wait " + (0.9f - 0.4f), "setactive 1 &object=1",
            "draw &object=2", "setactive 0 &object=0", "setactive 0 &object=1", "if [voiceVolume]", "voiceB A_04",
            "[endDraw] := 1", "", "broadcast RegisterLetter", "wait 1" }, Lines("DRAW"));
        Assert.Equal(voices ? 1 : 0, ScenarioPlayer.GetIntVar("[voiceVolume]"));
        // PLAY: the first custom camera line in playCamDuration and waited for, the second one reversed and async.
        Assert.Equal(new[] { "camanim custom x=0 y=0 size=700 time=1", "anim DANCE &object=0\u0002", "camanim custom x=0 y=0 size=768 reverse time=1 async" },
            Lines("PLAY"));
    }

    [Fact]
    public void EndOffersTheRateViewOrTheInAppOfferByTheirCountersOnceTheCharacterIsDrawn()
    {
        MgLocalPrefsWrapper.SaveInt("RateUIView_freqCounter", 3);
        MgLocalPrefsWrapper.SaveInt("InappUIView_freqCounter", 3);
        MainScene.Load();
        Open(1);
        MainScene.PlayUntil(() => Count("RegisterLetter") == 1);
        EngineHost.Run(0.5f);
        MainScene.Tap("home");
        EngineHost.Run(1f);
        Assert.True(Views.HasFlag(MageAppUIViewMode.ReviewView));
        Assert.True(MouseEmulator.TapCollider(GameObject.Find("No")));
        EngineHost.Run(2f);
        Assert.True(Home);

        // The letter done and painted: the mode menu, then the letter first (PreLetter gets the character's focus
        // camera pose and the letter's intro voice); "end" (Escape) then offers nothing.
        Open(1);
        Assert.True(Game.chooseModeScenObj.activeSelf);
        ScenarioPlayer.SetIntVar("[modeChoice]", 2);
        MainScene.PlayUntil(() => Count("StartDrawingLetter") == 1);
        Assert.Equal(new[] { "[letterShown] := 0", "!----INSERTION", "camanim supercustom time=0", "voiceB A_02", "wait 0.5" },
            Lines(Game.preLetterScenObj));
        Assert.Equal(1, Count("RegisterLetter"));
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(2f);
        Assert.True(Home);
        Assert.Equal(3, MgLocalPrefsWrapper.GetInt("InappUIView_freqCounter", 0));

        // A character drawn again: Escape acts as "end"; the rate view is not due (counter reset), the offer is.
        Open(2);
        MainScene.PlayUntil(() => Count("RegisterLetter") == 2);
        EngineHost.Run(0.5f);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(1f);
        Assert.Equal(MageAppUIViewMode.InAppView, Views);
        IAPUILockButton.ClosePurchaseView();
        EngineHost.Run(2f);
        Assert.True(Home);
        Assert.Equal(2, GameProgress.GetCurrentLetterIndex());
    }

    [Fact]
    public void NextStopsAtTheLastFreeLetterUntilBoughtAndAtTheEndOfTheAlphabet()
    {
        MainScene.Load();
        Open(6);
        Stop("next");
        Assert.Equal(MageAppUIViewMode.InAppView, Views);
        IAPUILockButton.ClosePurchaseView();
        EngineHost.Run(2f);
        Assert.True(Home);
        Assert.Equal(6, GameProgress.GetCurrentLetterIndex());

        IAPUILockButton.MarkBought(AppSettings.instance.appInfo.bundleIdentifier + ".unlockall");
        Open(6);
        Stop("next");
        Assert.Equal(7, GameProgress.GetCurrentLetterIndex());
        Assert.Equal("Pers_G(Clone)", Game.persContainerTr.GetChild(0).name);

        GameProgress.SetCurrentLetterIndex(26);
        GameScreensSwitcher.LoadGame();
        MainScene.PlayUntil(() => Game != null && Game.persContainerTr.childCount > 0 && Game.persContainerTr.GetChild(0).name == "Pers_Z(Clone)");
        Stop("next");
        Assert.True(Home);
        Assert.Equal(26, GameProgress.GetCurrentLetterIndex());
    }
}
