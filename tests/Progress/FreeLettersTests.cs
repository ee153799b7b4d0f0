using System.IO;
using UnityEngine;
using Xunit;
using L = MageAppUILang;

// The number of free letters per language: local prefs FreeItems_numberOfItems, raised by the remote
// settings uiview_inapp_<lang> (freeLetters), read at each start screen (FreeItemsDLCControl.ReadLocalData).
public class FreeLettersTests : GameTest
{
    int Launch(string remote, L lang = L.en)
    {
        Restart();
        File.WriteAllText(Path.Combine(dataPath, "remote-settings.json"), remote ?? "{}");
        AppState.instance.SwitchLang(lang);
        FreeItemsDLCControl.ReadLocalData();
        return FreeItemsDLCControl.NumberOfFreeItems;
    }

    static string Stored => MgLocalPrefsWrapper.GetString("FreeItems_numberOfItems", null);

    [Fact]
    public void FreeLettersDefaultToSixAreRaisedByRemoteSettingsButNeverLoweredPerLanguage()
    {
        Assert.Equal(6, Launch(null));
        Assert.Equal("en_6", Stored);
        Assert.Equal(8, Launch("{\"uiview_inapp_en\": \"frequency=3;freeLetters=8\"}"));
        Assert.Equal(8, Launch("{\"uiview_inapp_en\": \"freeLetters=4\"}"));
        Assert.Equal(8, Launch("{\"uiview_inapp_en\": \"freeLetters=27\"}"));   // past the 26 letters
        Assert.Equal(8, Launch("{\"uiview_inapp_en\": \"freeLetters=ten\"}"));
        Assert.Equal(8, Launch("{\"uiview_inapp_ru\": \"freeLetters=30\"}"));    // another language's value
        Assert.Equal(26, Launch("{\"uiview_inapp_en\": \"freeLetters=26\"}"));
        Assert.Equal("en_26", Stored);

        // Russian gets its own count (its alphabet has 33 letters); English keeps its own.
        Assert.Equal(30, Launch("{\"uiview_inapp_ru\": \"freeLetters=30\"}", L.ru));
        Assert.Equal("en_26_ru_30", Stored);
        Assert.Equal(26, Launch(null, L.en));
        Assert.Equal(30, Launch(null, L.ru));
    }

    [Fact]
    public void DefaultIsClampedToTheAlphabetAndARemoteValueBelowItIsKeptOnAFirstLaunch()
    {
        Restart();
        EngineHost.RegisterResource("Alphabets", new TextAsset("{\"_alphabets\": {\"en\": {\"letters\": [{}, {}, {}, {}]}, \"ru\": {\"letters\": [{}, {}, {}, {}, {}, {}, {}, {}, {}]}}}"));
        FreeItemsDLCControl.ReadLocalData();
        Assert.Equal(4, FreeItemsDLCControl.NumberOfFreeItems);
        // No stored count yet: the remote value is taken as it is, even below the default 6.
        Assert.Equal(3, Launch("{\"uiview_inapp_ru\": \"freeLetters=3\"}", L.ru));
        Assert.Equal("en_4_ru_3", Stored);
    }
}
