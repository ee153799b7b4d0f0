/*
 * Checks two settings behaviours. With GAME_RESOURCES_PATH pointing at an empty folder, the
 * platform settings fall back to the std store, and AppSettings loads with null sections; that
 * instance is kept until Restart. The platform settings' delete calls remove the cross-promotion
 * state files and bundle files written under dataPath.
 */
using System;
using System.IO;
using System.Linq;
using RENNOVIA.Services.CrossPromotion;
using RENNOVIA.Services.DynamicLinks;
using Xunit;

public class SettingsTests : GameTest
{
    [Fact]
    public void MissingAssetsGiveEmptyInstancesThatStay()
    {
        var empty = Path.Combine(dataPath, "no-resources");
        Directory.CreateDirectory(empty);
        // This is restored in the finally so that a failed assert cannot leave later tests reading
        // from the empty folder.
        Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", empty);
        AppSettings settings;
        try
        {
            // No platform entries: the default settings stand in.
            Assert.Equal(MageAppStore.std, PrjSettings.instance.activePlatformSettings.appStore);
            settings = AppSettings.instance;
            Assert.Null(settings.appInfo);
            Assert.Null(settings.ui);
            Assert.Null(settings.iap);
        }
        finally { Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", null); }
        // Loaded once: the fallback is kept even when the assets are there again.
        Assert.Same(settings, AppSettings.instance);
        // Only after Restart does AppSettings.instance load again, this time from the real assets.
        Restart();
        Assert.Equal("alphabet", AppSettings.instance.appInfo.appTag);
    }

    [Fact]
    public void InspectorButtonsDeleteTheCrossPromotionFiles()
    {
        var bundles = Path.Combine(dataPath, "svc-cross-promotion", "bundles");
        Directory.CreateDirectory(bundles);
        Directory.CreateDirectory(Path.GetDirectoryName(AppsIdentifiersState.localUri));
        File.WriteAllText(CrossPromoState.localUri, "{}");
        File.WriteAllText(AppsIdentifiersState.localUri, "{}");
        File.WriteAllText(Path.Combine(bundles, "google-prefab-foo-ico-r1-en"), "");
        File.WriteAllText(Path.Combine(bundles, "amazon-prefab-foo-ico-r1-en"), "");

        var prj = PrjSettings.instance.activePlatformSettings;
        prj.DeleteCrossPromoState();
        prj.DeleteCrossPromoState(); // nothing left to delete: logged, no exception
        prj.DeleteAppsIdentifiersState();
        prj.DeleteCPBundles();

        Assert.False(File.Exists(CrossPromoState.localUri));
        Assert.False(File.Exists(AppsIdentifiersState.localUri));
        // Of the two bundle files, only the amazon-named one is expected to remain after
        // DeleteCPBundles.
        Assert.Equal(new[] { "amazon-prefab-foo-ico-r1-en" }, Directory.GetFiles(bundles).Select(Path.GetFileName));
    }
}
