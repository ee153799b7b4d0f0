using System;
using System.IO;
using System.Linq;
using RENNOVIA.Services.CrossPromotion;
using RENNOVIA.Services.DynamicLinks;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
    const string Store = "https://play.google.com/store/apps/details?id=";

    [Fact]
    public void IdsAndLinksComeFromTheShippedAssets()
    {
        // The store buttons read the settings as the game does: the full-version button opens the paid
        // edition's store page, the rate view the running app's page, and an installed full app hands over.
        var button = new GameObject("GetFullVersion").AddComponent<GetFullVersionButton>();
        EngineHost.Frame();
        button.Touch();
        RateUIViewManager.OpenSystemWindow();
        Assert.Equal(new[] { Store + "com.example.alphabet.full", Store + "com.example.alphabet" }, SysUtilsProxy.openedUrls);
        var handedOver = false;
        Messenger.AddListener("mg_fvtOpen", () => handedOver = true);
        SysUtilsProxy.installedApps.Add("com.example.alphabet.full");
        button.Touch();
        Assert.True(handedOver);
        Assert.Equal(2, SysUtilsProxy.openedUrls.Count);

        // PrjSettings' android entry (store std) names the asset; prefix + short id of the active edition.
        var s = AppSettings.instance;
        Assert.Equal("AppSettings_android_std", AppSettings.assetFullName);
        Assert.Equal(MageAppType.freemium, s.appInfo.activeAppType);
        Assert.Equal("com.example.alphabet", s.appInfo.bundleIdentifier);
        Assert.Equal("alphabet", s.appInfo.appTag);
        Assert.Equal("com.example.alphabet.full", s.appInfo.fullVersionAppId);
        Assert.Equal("com.example.alphabet", s.appInfo.liteVersionAppId); // freemium is its own lite edition

        // Every language gets an entry; only the asset's en and ru are on.
        var langs = s.ui.supportedLang;
        Assert.Equal(Enum.GetValues(typeof(MageAppUILang)).Length, langs.Count);
        Assert.Equal(new[] { MageAppUILang.en, MageAppUILang.ru }, langs.Where(p => p.Value).Select(p => p.Key).OrderBy(l => l));
        Assert.Equal("en", s.ui.defaultLangStr);

        Assert.True(s.iap.enabled);
        Assert.Equal(MageAppUIViewMode.InAppView, s.iap.uiViewMode);
        Assert.Equal("UI/Views/InApp_ru", s.iap.uriPrefabs[MageAppUILang.ru]);
        Assert.Equal("UI/Views/GetFullVersion_en", s.iap.getFullVersionUriPrefabs[MageAppUILang.en]);
        Assert.False(s.rate.disable);
        Assert.True(s.rate.disabledForTV);
        Assert.Equal("Free items", s.freeItems.logMessagesPrefix);
        Assert.Equal("ExitUIViewContainer", s.escapeBtn.containerObjName);
        Assert.False(s.customInApp.unlockAllContent);
    }

    [Fact]
    public void MissingAssetsGiveEmptyInstancesThatStay()
    {
        var empty = Path.Combine(dataPath, "no-resources");
        Directory.CreateDirectory(empty);
        Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", empty);
        AppSettings settings;
        try
        {
            Assert.Throws<NullReferenceException>(() => PrjSettings.instance.activePlatformSettings);
            settings = AppSettings.instance;
            Assert.Null(settings.appInfo);
            Assert.Null(settings.ui);
            Assert.Null(settings.iap);
        }
        finally { Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", null); }
        // Loaded once: the fallback is kept even when the assets are there again.
        Assert.Same(settings, AppSettings.instance);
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
        Assert.Equal(new[] { "amazon-prefab-foo-ico-r1-en" }, Directory.GetFiles(bundles).Select(Path.GetFileName));
    }
}
