/*
 * Tests how CrossPromoState builds per-language promo and in-app tag lists from a saved JSON
 * config, checked against an app-identifiers file that says which apps have an android id. Helpers
 * write both files as single-quoted JSON and build state strings from bundle and language entries.
 * Console output is captured so the warnings about dropped entries can be asserted. The tests
 * cover filtering and order, the fall back from the saved file to the shipped resource to an empty
 * state, saving and reading back after a restart, and rejection of unusable bundle entries with
 * the verdict kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RENNOVIA.Services.CrossPromotion;
using RENNOVIA.Services.DynamicLinks;
using UnityEngine;
using Xunit;

public class CrossPromoStateTests : GameTest
{
    /// <summary>
    /// Resource path of the shipped config; the tests show it is read only when the saved file is
    /// missing or cannot be parsed.
    /// </summary>
    const string ShippedPath = "svc-cross-promotion/google-crosspromostate-1";

    // Apps with an android id; "iosonly" has none, "alphabet" is this app's own tag.
    void WriteAppIds(params string[] androidTags)
    {
        // Each tag becomes an app with only an android id; one ios-only app is appended so that a
        // state listing "iosonly" can show the platform rejection.
        var apps = androidTags.Select(t => "{'_tag':'" + t + "','_ids':{'android':'com.example." + t + "'}}")
            .Append("{'_tag':'iosonly','_ids':{'ios':'com.example.iosonly'}}");
        // File.WriteAllText does not create missing folders, so the folder is made first.
        Directory.CreateDirectory(Path.GetDirectoryName(AppsIdentifiersState.localUri));
        File.WriteAllText(AppsIdentifiersState.localUri, "{'_apps':[" + string.Join(",", apps) + "]}");
    }

    /// <summary>
    /// A null langs leaves the _languages key out entirely, which is the "noLangs" case;
    /// Bundle("Foo","r1","R2","'en','de'") gives
    /// {'_appTag':'Foo','_icoBundleCode':'r1','_bannerBundleCode':'R2','_languages':['en','de']}.
    /// </summary>
    static string Bundle(string tag, string ico, string banner, string langs) =>
        "{'_appTag':'" + tag + "','_icoBundleCode':'" + ico + "','_bannerBundleCode':'" + banner + "'" + (langs == null ? "" : ",'_languages':[" + langs + "]") + "}";

    /// <summary>
    /// Tags are joined inside the quotes, so Entry("en","a","b") gives
    /// {'_lang':'en','_tags':['a','b']}.
    /// </summary>
    static string Entry(string lang, params string[] tags) => "{'_lang':'" + lang + "','_tags':['" + string.Join("','", tags) + "']}";

    /// <summary>
    /// priorities and inapp are already-joined entry strings; an empty string gives an empty array.
    /// </summary>
    static string State(int version, string priorities, string inapp, params string[] bundles) =>
        "{'_codeVersion':" + version + ",'_priorities':[" + priorities + "],'_inappPriorities':[" + inapp + "],'_bundles':[" + string.Join(",", bundles) + "]}";

    static void WriteSaved(string json)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(CrossPromoState.localUri));
        File.WriteAllText(CrossPromoState.localUri, json);
    }

    /// <summary>
    /// Console.Out is restored in finally, so an assertion failing inside the action does not leave
    /// later output going into this writer.
    /// </summary>
    static string Log(Action action)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(old); }
        return log.ToString();
    }

    static string[] Tags(List<AppBundleInfo> apps) => apps.Select(a => a.appTag).ToArray();

    [Fact]
    public void TagListsPerLanguage()
    {
        WriteAppIds("Foo", "bar", "baz", "alphabet");
        // The en entry holds bar and Foo twice each, this app's own tag, baz (its bundle has no
        // en) and a tag with no bundle, so only the first bar and the first Foo should survive.
        WriteSaved(State(3,
            Entry("en", "bar", "Foo", "bar", "alphabet", "baz", "unknown", "Foo") + "," + Entry("none", "baz", "Foo", "bar"),
            Entry("none", "Foo") + "," + Entry("ru", "bar"),
            Bundle("Foo", "r1", "R2", "'en','de'"), Bundle("bar", "r1", "r1", "'en','ru'"),
            Bundle("baz", "r2", "r2", "'ru'"), Bundle("alphabet", "r1", "r1", "'en'")));
        var state = CrossPromoState.CreateInstanceFromSavedData();

        // en: its own entry, in order, without duplicates, this app's own entry, unknown tags or apps without en.
        var log = Log(() => Assert.Equal(new[] { "bar", "Foo" }, Tags(state.GetPromoTagsListForLanguage(MageAppUILang.en))));
        Assert.Contains("Remove your app's entry from '_bundles' list in config file: _appTag = alphabet", log);
        // No entry for de / ru: the none entry's apps that have that language.
        Assert.Equal(new[] { "Foo" }, Tags(state.GetPromoTagsListForLanguage(MageAppUILang.de)));
        // ru has no entry of its own, so the none entry baz, Foo, bar is used and Foo drops out
        // for lacking ru.
        Assert.Equal(new[] { "baz", "bar" }, Tags(state.GetPromoTagsListForLanguage(MageAppUILang.ru)));
        Assert.Equal(new[] { "Foo" }, Tags(state.GetInappTagsListForLanguage(MageAppUILang.en)));
        Assert.Equal(new[] { "bar" }, Tags(state.GetInappTagsListForLanguage(MageAppUILang.ru)));

        // The banner name lowercases both the tag and the revision, so "Foo" with "R2" for de
        // becomes google-prefab-foo-banner-r2-de.
        Assert.Equal("google-prefab-foo-banner-r2-de", state.GetBannerBundleName("Foo", MageAppUILang.de));
        // An unknown tag gives an empty string rather than null.
        Assert.Equal("", state.GetBannerBundleName("unknown", MageAppUILang.de));
        // Index 1 of the en list is Foo, whose icon revision is r1.
        Assert.Equal("google-prefab-foo-ico-r1-en", state.GetPromoTagsListForLanguage(MageAppUILang.en)[1].GetIconAssetBundleName(MageAppUILang.en));
    }

    [Fact]
    public void SavedStateWinsOverShippedAndSurvivesSaving()
    {
        WriteAppIds("Foo", "bar");
        var bundles = new[] { Bundle("Foo", "r1", "r1", "'en'"), Bundle("bar", "r1", "r1", "'en'") };
        var shipped = State(1, Entry("en", "bar"), "", bundles);

        // Neither: an empty state, v 0, with empty lists.
        CrossPromoState state = null;
        // With no saved file and no shipped resource, creation logs the miss and still returns a
        // state.
        Assert.Contains("can not find source file", Log(() => state = CrossPromoState.CreateInstanceFromSavedData()));
        Assert.Equal(0, state.codeVersion);
        Assert.Empty(state.GetPromoTagsListForLanguage(MageAppUILang.en));

        EngineHost.RegisterResource(ShippedPath, new TextAsset(shipped));
        Assert.Equal(new[] { "bar" }, Tags(CrossPromoState.CreateInstanceFromSavedData().GetPromoTagsListForLanguage(MageAppUILang.en)));
        WriteSaved("not json");
        // An unparsable saved file falls back to the shipped resource, version 1.
        Assert.Equal(1, CrossPromoState.CreateInstanceFromSavedData().codeVersion);
        WriteSaved(State(2, Entry("en", "Foo", "bar"), Entry("none", "Foo"), bundles));
        state = CrossPromoState.CreateInstanceFromSavedData();
        Assert.Equal(2, state.codeVersion);

        // SaveToFile makes its folder again; the relaunched app reads it back.
        Directory.Delete(Path.GetDirectoryName(CrossPromoState.localUri), true);
        Assert.True(state.SaveToFile());
        Restart();
        // The shipped version 1 is available again, so reading back version 2 shows the saved file
        // still wins.
        EngineHost.RegisterResource(ShippedPath, new TextAsset(shipped));
        state = CrossPromoState.CreateInstanceFromSavedData();
        Assert.Equal(2, state.codeVersion);
        Assert.Equal(new[] { "Foo", "bar" }, Tags(state.GetPromoTagsListForLanguage(MageAppUILang.en)));
        Assert.Equal(new[] { "Foo" }, Tags(state.GetInappTagsListForLanguage(MageAppUILang.en)));
    }

    [Fact]
    public void AppBundleInfoRejectsUnusableEntries()
    {
        WriteAppIds("ok", "noIco", "noBanner", "noLangs", "alphabet", "oldIco", "badBanner");
        // Each tag is named for the defect in its bundle; oldIco's icon revision r3 and
        // badBanner's banner revision v1 are both refused, while ok's r2 icon is accepted.
        WriteSaved(State(1, Entry("none", "ok", "noIco", "noBanner", "noLangs", "alphabet", "iosonly", "oldIco", "badBanner"), "",
            Bundle("ok", "r2", "r1", "'en'"), Bundle("noIco", "", "r1", "'en'"), Bundle("noBanner", "r1", "", "'en'"),
            Bundle("noLangs", "r1", "r1", null), Bundle("alphabet", "r1", "r1", "'en'"), Bundle("iosonly", "r1", "r1", "'en'"),
            Bundle("oldIco", "r3", "r1", "'en'"), Bundle("badBanner", "r1", "v1", "'en'")));
        var state = CrossPromoState.CreateInstanceFromSavedData();

        List<AppBundleInfo> apps = null;
        var log = Log(() => apps = state.GetPromoTagsListForLanguage(MageAppUILang.en));
        Assert.Equal(new[] { "ok" }, Tags(apps));
        foreach (var tag in new[] { "noIco", "noBanner", "noLangs" })
            Assert.Contains("this entry is unusable: _appTag = " + tag, log);
        Assert.Contains("Remove your app's entry from '_bundles' list in config file: _appTag = alphabet", log);
        Assert.Contains("it does not support current platform: _appTag = iosonly", log);
        Assert.Contains("Icon bundle revision is not supported by this version of app: _appTag = oldIco", log);
        Assert.Contains("Banner bundle revision is not supported by this version of app: _appTag = badBanner", log);

        // The verdict is kept: the app list changing afterwards is not looked at again.
        File.Delete(AppsIdentifiersState.localUri);
        // The controller's cached instance is cleared, so a fresh lookup would see the deleted ids
        // file; the list staying ["ok"] shows the state does not check again.
        typeof(AppsIdentifiersContoller).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Assert.Equal(new[] { "ok" }, Tags(state.GetPromoTagsListForLanguage(MageAppUILang.en)));
    }
}
