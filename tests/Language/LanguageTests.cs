using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RENNOVIA.Services.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Events = UnityEngine.Analytics.Analytics;

// Issue 16: switching the language (texts, prefabs, the language timers and counters) and the launch analytics.
public class LanguageTests : GameTest
{
    static AppState App => GlobalSingletonBehaviour<AppState>.instance;

    static Text TextSwitcher(string name, Dictionary<MageAppUILang, string> texts)
    {
        var go = new GameObject(name);
        go.AddComponent<Text>();
        go.AddComponent<UITextLangSwitcher>().texts = new UITextLangSwitcher.TextLangSwitcherSettings { allTexts = texts };
        return go.GetComponent<Text>();
    }

    static string[] Children(PrefabLangSwitcher s) => s.transform.Cast<Transform>().Select(t => t.name).ToArray();

    [Fact]
    public void TextsAndPrefabsFollowTheLanguageWithTheirFallbacks()
    {
        foreach (var n in new[] { "Logo_en", "Logo_uni", "Badge_en" })
            EngineHost.RegisterResource((n == "Badge_en" ? "UI/" : "Prefabs/") + n, new GameObject(n));
        EngineHost.Build(() =>
        {
            TextSwitcher("Title", new Dictionary<MageAppUILang, string>
                { { MageAppUILang.none, "Alphabet" }, { MageAppUILang.en, "Alphabet\\r\\nColouring" }, { MageAppUILang.ru, "Азбука" } });
            TextSwitcher("Hint", new Dictionary<MageAppUILang, string> { { MageAppUILang.en, "Tap\\r\\na letter" }, { MageAppUILang.ru, "Нажми" } });
            new GameObject("Logo").AddComponent<PrefabLangSwitcher>().prefabName = "Logo";
            var badge = new GameObject("Badge").AddComponent<PrefabLangSwitcher>();
            badge.parentFolderPath = "UI";
            badge.prefabName = "Badge";
            badge.useOtherLangs = new PrefabLangSwitcher.ObjectLangSwitcherSettings
                { langDependencies = new Dictionary<MageAppUILang, MageAppUILang> { { MageAppUILang.de, MageAppUILang.en } } };
        });
        EngineHost.Frame();
        Text title = GameObject.Find("Title").GetComponent<Text>(), hint = GameObject.Find("Hint").GetComponent<Text>();
        PrefabLangSwitcher logo = GameObject.Find("Logo").GetComponent<PrefabLangSwitcher>(), badge = GameObject.Find("Badge").GetComponent<PrefabLangSwitcher>();
        Assert.Equal("Alphabet\r\nColouring", title.text);
        Assert.Equal("Tap\r\na letter", hint.text);
        Assert.Equal(new[] { "Logo_en(Clone)" }, Children(logo));
        Assert.Equal(new[] { "Badge_en(Clone)" }, Children(badge));

        // Russian: its own texts; no Logo_ru, so the universal logo joins the shown one; no badge at all.
        App.SwitchLang(MageAppUILang.ru);
        Assert.Equal("Азбука", title.text);
        Assert.Equal("Нажми", hint.text);
        Assert.Equal(new[] { "Logo_en(Clone)", "Logo_uni(Clone)" }, Children(logo));
        Assert.Single(Children(badge));

        // German has no text: the none entry, else the default language's (converted); its badge is English's.
        App.SwitchLang(MageAppUILang.de);
        Assert.Equal("Alphabet", title.text);
        Assert.Equal("Tap\r\na letter", hint.text);
        Assert.Equal(new[] { "Badge_en(Clone)", "Badge_en(Clone)" }, Children(badge));

        App.SwitchLang(MageAppUILang.en);
        Assert.Equal("Alphabet\r\nColouring", title.text);
        Assert.Equal(new[] { "Badge_en(Clone)", "Badge_en(Clone)" }, Children(badge)); // en already shown for de
        Assert.Equal(4, Children(logo).Length); // de loaded the universal one, en its own again
    }

    static void LaunchCounter()
    {
        EngineHost.Build(() => new GameObject("UA_LangSwitchesCounter").AddComponent<UA_LangSwitchesCounter>());
        EngineHost.Frame();
    }

    // Real time passes (the timers read Time.realtimeSinceStartup), then the player picks another language.
    static string SwitchAfter(float seconds, MageAppUILang lang)
    {
        Events.events.Clear();
        EngineHost.Frame(seconds);
        App.SwitchLang(lang);
        return string.Join(" | ", Events.events);
    }

    [Fact]
    public void LanguageTimesAreSentAsMinuteRangesAndSwitchesCountedForTheNextLaunch()
    {
        LaunchCounter();
        Assert.Empty(Events.events); // nothing saved yet: no langSwitches event

        const string Timer = "Analytics: rennovia.cp.activeLangTimer.en-zh ";
        var ranges = new (float seconds, string range)[]
        {
            (30f, "0-1"), (90f, "1-2"), (299f, "4-5"), (301f, "5-7"), (419f, "5-7"), (421f, "7-10"), (599f, "7-10"),
            (601f, "10-15"), (899f, "10-15"), (901f, "15-20"), (1199f, "15-20"), (1201f, "20+"),
        };
        var lang = MageAppUILang.en;
        for (int i = 0; i < ranges.Length; i++)
        {
            var next = lang == MageAppUILang.en ? MageAppUILang.ru : MageAppUILang.en;
            var sent = SwitchAfter(ranges[i].seconds, next);
            // Coming back sends first how long the language was away: the time spent in the other one.
            string back = i == 0 ? "" : $"Analytics: rennovia.cp.returnToLangTimer.en-zh {next}={ranges[i].range} minutes | ";
            Assert.Equal(back + Timer + $"{lang}={ranges[i].range} minutes", sent);
            lang = next;
        }
        // zh is the last language of the "en-zh" group, ko the first of "ko+".
        Assert.Equal(Timer + "en=0-1 minutes", SwitchAfter(10f, MageAppUILang.zh));
        Assert.Equal(Timer + "zh=2-3 minutes", SwitchAfter(150f, MageAppUILang.ko));
        Assert.Equal("Analytics: rennovia.cp.returnToLangTimer.en-zh en=3-4 minutes | Analytics: rennovia.cp.activeLangTimer.ko+ ko=1-2 minutes",
            SwitchAfter(70f, MageAppUILang.en));

        // The next launch sends the switches and, for the supported languages (en, ru), how often each was picked.
        Restart();
        LaunchCounter();
        Assert.Equal(new[]
        {
            "Analytics: rennovia.cp.langSwitches switches=15",
            "Analytics: rennovia.cp.activeLangCount.en-zh en=7",
            "Analytics: rennovia.cp.activeLangCount.en-zh ru=6",
        }, Events.events);
        Restart();
        LaunchCounter();
        Assert.Equal(new[] { "Analytics: rennovia.cp.langSwitches switches=0" }, Events.events);
    }

    static void Launch()
    {
        EngineHost.Build(() => new GameObject("RennoviaSomeAnalytics").AddComponent<RennoviaSomeAnalytics>());
        EngineHost.Frame();
    }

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
        Assert.Equal(1, RennoviaSomeAnalytics.GameLaunchCount);
        Assert.Equal(new[] { Graphics }, Events.events);
        Assert.DoesNotContain("AnalyticsService:", log); // the shipped settings leave analyticsDebug off
        int first = RennoviaSomeAnalytics.FirstLaunch;

        // Second launch, with the active platform's analyticsDebug on: launch 2, same first launch, no graphics API again.
        var resources = Path.Combine(dataPath, "res");
        Directory.CreateDirectory(Path.Combine(resources, "Settings"));
        File.WriteAllText(Path.Combine(resources, "Settings", "PrjSettings.asset"),
            "{ \"_platformSettings\": { \"android\": { \"_appStore\": \"std\", \"_analyticsDebug\": true } } }");
        Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", resources);
        try
        {
            Restart();
            log = Logged(() =>
            {
                Launch();
                var a = GlobalSingletonBehaviour<AnalyticsService>.instance;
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
        var logged = log.Split('\n').Where(l => l.StartsWith("AnalyticsService:")).Select(l => l.TrimEnd('\r'));
        Assert.Equal(new[]
        {
            "AnalyticsService: Location value=StartScreen", "AnalyticsService: touched value=3", "AnalyticsService: Mode value=first",
            "AnalyticsService: Exit action=open", "AnalyticsService: Error message=boom, type=InvalidOperationException, stackTrace=",
        }, logged);
    }
}
