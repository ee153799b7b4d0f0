/*
 * Drives language switches through the app state and checks what follows. Text components take
 * their language's string or a fallback. Prefab switchers instantiate language prefabs under
 * themselves. The switch counter sends time spent per language as minute ranges and reports the
 * switch counts at the next launch. The main scene reloads the letter grid and each language's
 * progress. The helpers build text switchers, list a switcher's children, and advance the clock
 * before a switch so the timers see real time pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Events = UnityEngine.Analytics.Analytics;
using Object = UnityEngine.Object;

// Switching the language (texts, prefabs, the start screen, the language timers and counters).
public class LanguageTests : GameTest
{
    /// <summary>
    /// The app state singleton, which holds the current language and performs SwitchLang.
    /// </summary>
    static AppState App => GlobalSingletonBehaviour<AppState>.instance;

    /// <summary>
    /// Creates a Text with a switcher holding one string per language; the tests then find it by
    /// name.
    /// </summary>
    static Text TextSwitcher(string name, Dictionary<MageAppUILang, string> texts)
    {
        var go = new GameObject(name);
        go.AddComponent<Text>();
        go.AddComponent<UITextLangSwitcher>().texts = new UITextLangSwitcher.TextLangSwitcherSettings { allTexts = texts };
        return go.GetComponent<Text>();
    }

    /// <summary>
    /// Names of the objects a prefab switcher has instantiated under itself, in child order.
    /// </summary>
    static string[] Children(PrefabLangSwitcher s) => s.transform.Cast<Transform>().Select(t => t.name).ToArray();

    [Fact]
    public void TextsAndPrefabsFollowTheLanguageWithTheirFallbacks()
    {
        // The logos go under Prefabs, where the logo switcher looks with no folder set, and the
        // badge goes only under UI, the folder its switcher is given.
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
            // German takes the English badge through this mapping.
            badge.useOtherLangs = new PrefabLangSwitcher.ObjectLangSwitcherSettings
                { langDependencies = new Dictionary<MageAppUILang, MageAppUILang> { { MageAppUILang.de, MageAppUILang.en } } };
        });
        // One frame lets the switchers apply English, the starting language.
        EngineHost.Frame();
        Text title = GameObject.Find("Title").GetComponent<Text>(), hint = GameObject.Find("Hint").GetComponent<Text>();
        PrefabLangSwitcher logo = GameObject.Find("Logo").GetComponent<PrefabLangSwitcher>(), badge = GameObject.Find("Badge").GetComponent<PrefabLangSwitcher>();
        // The escaped \r\n written in the settings comes out as a real line break.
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
        // The de switch adds a second copy of the English badge beside the first.
        Assert.Equal(new[] { "Badge_en(Clone)", "Badge_en(Clone)" }, Children(badge));

        App.SwitchLang(MageAppUILang.en);
        Assert.Equal("Alphabet\r\nColouring", title.text);
        Assert.Equal(new[] { "Badge_en(Clone)", "Badge_en(Clone)" }, Children(badge)); // en already shown for de
        Assert.Equal(4, Children(logo).Length); // de loaded the universal one, en its own again
    }

    /// <summary>
    /// Puts the counter in the scene and runs one frame, so the events it sends from saved data
    /// have gone out.
    /// </summary>
    static void LaunchCounter()
    {
        EngineHost.Build(() => new GameObject("UA_LangSwitchesCounter").AddComponent<UA_LangSwitchesCounter>());
        EngineHost.Frame();
    }

    // Real time passes (the timers read Time.realtimeSinceStartup), then the player picks another language.
    static string SwitchAfter(float seconds, MageAppUILang lang)
    {
        // Clears earlier events, so the result holds only what this one switch sent.
        Events.events.Clear();
        // Advances one frame by the given number of seconds, then switches.
        EngineHost.Frame(seconds);
        App.SwitchLang(lang);
        // Joins the events with " | ", so their order is checked as a single string.
        return string.Join(" | ", Events.events);
    }

    [Fact]
    public void LanguageTimesAreSentAsMinuteRangesAndSwitchesCountedForTheNextLaunch()
    {
        LaunchCounter();
        Assert.Empty(Events.events); // nothing saved yet: no langSwitches event

        const string Timer = "Analytics: rennovia.cp.activeLangTimer.en-zh ";
        // The splits lie at 5, 7, 10, 15 and 20 minutes: 299 s is 4-5 but 301 s is 5-7, 419 s is
        // 5-7 but 421 s is 7-10, and 1201 s is 20+; below 5 minutes each minute has its own range.
        var ranges = new (float seconds, string range)[]
        {
            (30f, "0-1"), (90f, "1-2"), (299f, "4-5"), (301f, "5-7"), (419f, "5-7"), (421f, "7-10"), (599f, "7-10"),
            (601f, "10-15"), (899f, "10-15"), (901f, "15-20"), (1199f, "15-20"), (1201f, "20+"),
        };
        var lang = MageAppUILang.en;
        // Twelve switches, alternating ru and en, each after the time given in the table.
        for (int i = 0; i < ranges.Length; i++)
        {
            var next = lang == MageAppUILang.en ? MageAppUILang.ru : MageAppUILang.en;
            var sent = SwitchAfter(ranges[i].seconds, next);
            // Coming back sends first how long the language was away: the time spent in the other one.
            string back = i == 0 ? "" : $"Analytics: rennovia.cp.returnToLangTimer.en-zh {next}={ranges[i].range} minutes | ";
            // At i = 0 the target ru was never active, so no return event comes first; after that,
            // the time away is this step's own time in the other language, so both events carry
            // the same range.
            Assert.Equal(back + Timer + $"{lang}={ranges[i].range} minutes", sent);
            lang = next;
        }
        // zh is the last language of the "en-zh" group, ko the first of "ko+".
        Assert.Equal(Timer + "en=0-1 minutes", SwitchAfter(10f, MageAppUILang.zh));
        // zh was active for 150 s, which is 2-3 minutes.
        Assert.Equal(Timer + "zh=2-3 minutes", SwitchAfter(150f, MageAppUILang.ko));
        // en was away for 150 + 70 = 220 s, which falls in 3-4; ko's own 70 s is 1-2 and is
        // reported under the ko+ group.
        Assert.Equal("Analytics: rennovia.cp.returnToLangTimer.en-zh en=3-4 minutes | Analytics: rennovia.cp.activeLangTimer.ko+ ko=1-2 minutes",
            SwitchAfter(70f, MageAppUILang.en));

        // The next launch sends the switches and, for the supported languages (en, ru), how often each was picked.
        Restart();
        // Restart keeps the saved data, so the counts from the first launch are read here.
        LaunchCounter();
        // Fifteen switches: twelve in the loop plus zh, ko and en; en was picked seven times (six
        // in the loop and the last switch), ru six times, and zh and ko are not counted.
        Assert.Equal(new[]
        {
            "Analytics: rennovia.cp.langSwitches switches=15",
            "Analytics: rennovia.cp.activeLangCount.en-zh en=7",
            "Analytics: rennovia.cp.activeLangCount.en-zh ru=6",
        }, Events.events);
        Restart();
        LaunchCounter();
        // The counts are reset once sent, so a second launch reports zero switches and no
        // per-language counts.
        Assert.Equal(new[] { "Analytics: rennovia.cp.langSwitches switches=0" }, Events.events);
    }

    [Fact]
    public void SwitchingLanguageReloadsTheStartScreenWithEachLanguagesProgressAndLetter()
    {
        MainScene.Load();
        // English shows letters 1 to 26.
        var en = Enumerable.Range(1, 26).ToArray();
        Assert.Equal(en, MainScene.Grid());
        // English: letter 3 coloured, then home.
        MainScene.TapLetter(3);
        // Plays until letter 3's progress is saved, then goes home and runs 8 s of frames before
        // switching.
        MainScene.PlayUntil(() => GameProgress.GetLetterProgress(3));
        MainScene.Tap("home");
        EngineHost.Run(8f);

        App.SwitchLang(MageAppUILang.ru);
        EngineHost.Run(8f);
        // Russian shows 33 letters, and its own progress: current letter 1, with letter 3 not
        // done.
        Assert.Equal(Enumerable.Range(1, 33).ToArray(), MainScene.Grid());
        Assert.Equal("Азбука", GameObject.Find("Title").GetComponent<Text>().text);
        // The reloaded start screen holds only the universal logo, with no English one left beside
        // it.
        Assert.Equal(new[] { "Logo_uni(Clone)" }, GameObject.Find("Logo").transform.Cast<Transform>().Select(t => t.name));
        Assert.Equal(1, GameProgress.GetCurrentLetterIndex());
        Assert.False(GameProgress.GetLetterProgress(3));
        Events.events.Clear();
        MainScene.TapLetter(2);
        Assert.Equal("Analytics: Letters unlocked=ru_2", Events.events[0]); // Russian letters go under the bare "Letters"
        // Plays until a home widget appears, then goes home.
        MainScene.PlayUntil(() => Object.FindObjectsOfType<SpriteGUIWidget>().Any(w => w.name.Contains("home")));
        MainScene.Tap("home");
        EngineHost.Run(8f);

        App.SwitchLang(MageAppUILang.en);
        EngineHost.Run(8f);
        Assert.Equal(en, MainScene.Grid());
        Assert.Equal("Alphabet\r\nColouring", GameObject.Find("Title").GetComponent<Text>().text);
        Assert.Equal(new[] { "Logo_en(Clone)" }, GameObject.Find("Logo").transform.Cast<Transform>().Select(t => t.name));
        // Back in English, the current letter is 3 again and its progress is kept: each language
        // stores its own.
        Assert.Equal(3, GameProgress.GetCurrentLetterIndex());
        Assert.True(GameProgress.GetLetterProgress(3));
        App.SwitchLang(MageAppUILang.ru);
        EngineHost.Run(8f);
        // Russian again shows letter 2, the one last tapped there.
        Assert.Equal(2, GameProgress.GetCurrentLetterIndex());
    }
}
