/*
 * Checks the analytics the game sends by comparing Events.events with exact expected strings.
 * Launch builds a scene holding only RennoviaSomeAnalytics and runs one frame, and Logged captures
 * console output around an action. One test launches twice, the second time with a settings asset
 * that turns analyticsDebug on, to check launch counting and the service's debug log. The other
 * plays letters in MainScene and checks the stage events and the repeat counts sent as ranges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RENNOVIA.Services.Analytics;
using UnityEngine;
using Xunit;
using Events = UnityEngine.Analytics.Analytics;

// The analytics a launch and a played letter send, and the facade's debug log.
public class AnalyticsTests : GameTest
{
    static void Launch()
    {
        EngineHost.Build(() => new GameObject("RennoviaSomeAnalytics").AddComponent<RennoviaSomeAnalytics>());
        EngineHost.Frame();
    }

    /// <summary>
    /// Restoring Console.Out in finally keeps a throwing action from leaving later output going
    /// into this StringWriter.
    /// </summary>
    static string Logged(Action act)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { act(); } finally { Console.SetOut(old); }
        return log.ToString();
    }

    [Fact]
    public void LaunchesAreCountedAndTheFacadeLogsEventsOnlyWithAnalyticsDebug()
    {
        const string Graphics = "Analytics: rennovia.ot.graphicsAPI.google.exp graphics_api=OpenGLCore";
        var log = Logged(Launch);
        // One launch counts 1 and records the graphics API event as the only event.
        Assert.Equal(1, RennoviaSomeAnalytics.GameLaunchCount);
        Assert.Equal(new[] { Graphics }, Events.events);
        Assert.DoesNotContain("AnalyticsService:", log); // the shipped settings leave analyticsDebug off
        int first = RennoviaSomeAnalytics.FirstLaunch;

        // Second launch, with the active platform's analyticsDebug on: launch 2, same first launch, no graphics API again.
        var resources = Path.Combine(dataPath, "res");
        // The settings asset goes under a new res folder in dataPath and is found through
        // GAME_RESOURCES_PATH; the variable is cleared in finally even if the launch throws.
        Directory.CreateDirectory(Path.Combine(resources, "Settings"));
        File.WriteAllText(Path.Combine(resources, "Settings", "PrjSettings.asset"),
            "{ \"_platformSettings\": { \"android\": { \"_appStore\": \"std\", \"_analyticsDebug\": true } } }");
        Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", resources);
        try
        {
            // The assertions below need Restart to keep what the first launch saved: launch 2 and
            // the same first launch.
            Restart();
            log = Logged(() =>
            {
                Launch();
                var a = GlobalSingletonBehaviour<AnalyticsService>.instance;
                // Each overload maps differently: the screen becomes Location, an action becomes
                // the event name, and the exception becomes Error with an empty stack trace, since
                // it was never thrown.
                a.TrackScreen("StartScreen");
                a.TrackEvent("Letters", "touched", 3L);
                a.TrackEvent("Cat", "Mode", "first");
                a.TrackEvent("Exit", new Dictionary<string, object> { { "action", "open" } });
                a.TrackException(new InvalidOperationException("boom"));
            });
        }
        finally { Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", null); }
        Assert.Equal(2, RennoviaSomeAnalytics.GameLaunchCount);
        Assert.Equal(first, RennoviaSomeAnalytics.FirstLaunch);
        Assert.Equal(new[]
        {
            "Analytics: Location value=StartScreen", "Analytics: touched value=3", "Analytics: Mode value=first",
            "Analytics: Exit action=open", "Analytics: Error message=boom, type=InvalidOperationException, stackTrace=",
        }, Events.events);
        // Only AnalyticsService lines are compared, in order, with a trailing carriage return
        // dropped so either line ending matches.
        var logged = log.Split('\n').Where(l => l.StartsWith("AnalyticsService:")).Select(l => l.TrimEnd('\r'));
        Assert.Equal(new[]
        {
            "AnalyticsService: Location value=StartScreen", "AnalyticsService: touched value=3", "AnalyticsService: Mode value=first",
            "AnalyticsService: Exit action=open", "AnalyticsService: Error message=boom, type=InvalidOperationException, stackTrace=",
        }, logged);
    }

    [Fact]
    public void PlayedLettersSendTheirStagesAndRepeatCountsAsRanges()
    {
        MainScene.Load();
        int runs = 0;
        // The listener stays for the whole test, so runs is set back to 0 before each phase.
        Messenger.AddListener("LetterStopped", () => runs++);
        Events.events.Clear();
        MainScene.TapLetter(1);
        // The letter and the dance repeat until the arrow: after 10 letter runs, 9 repeats and 8 repeated dances.
        MainScene.PlayUntil(() => runs == 10);
        // The arrow ends the repeating: the counts go out as buckets, 9 repeats as 9-15 and 8
        // dances as plain 8, before repeat_letter_next.
        MainScene.Tap("arrow");
        // One second of play lets the next letter's pers_start be sent before the check.
        EngineHost.Run(1f);
        const string Stages = "Analytics: GameMode drawing_pers=";
        Assert.Equal(new[]
        {
            "Analytics: Letters_en unlocked=en_1", Stages + "pers_start", Stages + "pers_end", Stages + "letter_start",
            Stages + "letter_end", Stages + "dance_end",
            "Analytics: GameMode repeats_letter=9-15", "Analytics: GameMode repeats_dance=8", Stages + "repeat_letter_next",
            Stages + "pers_start",
        }, Events.events);
        // The next letter: 16 repeats, 15 dances.
        Events.events.Clear();
        runs = 0;
        MainScene.PlayUntil(() => runs == 17);
        MainScene.Tap("arrow");
        EngineHost.Run(1f);
        // The bucket edge: 15 falls in 9-15, 16 in 15+.
        Assert.Equal(new[]
        {
            Stages + "pers_end", Stages + "letter_start", Stages + "letter_end", Stages + "dance_end",
            "Analytics: GameMode repeats_letter=15+", "Analytics: GameMode repeats_dance=9-15", Stages + "repeat_letter_next",
            Stages + "pers_start",
        }, Events.events);
        Assert.Equal(3, GameProgress.GetCurrentLetterIndex());

        // A letter done before starts from the letter once the mode is chosen: the letter-first stages.
        MainScene.Tap("home");
        // Runs before clearing, so events sent on the way home stay out of the next check.
        EngineHost.Run(8f);
        Events.events.Clear();
        runs = 0;
        MainScene.TapLetter(1);
        ScenarioPlayer.SetIntVar("[modeChoice]", 2);   // the mode menu's "letter" button
        MainScene.PlayUntil(() => runs == 1);
        const string Letter = "Analytics: GameMode drawing_letter=";
        // No pers stages here: the tap sends the unlock again and the letter button touch, then
        // the drawing_letter stages.
        Assert.Equal(new[] { "Analytics: Letters_en unlocked=en_1", "Analytics: GameMode touch=draw_letter_btn", Letter + "letter_enter",
            Letter + "letter_start", Letter + "letter_end" }, Events.events);
    }
}
