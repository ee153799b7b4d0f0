using System.IO;
using Xunit;

// The in-app view is offered on every n-th chance (remote settings uiview_inapp_<lang>: frequency,
// default 4; 0 turns it off), the count kept in prefs; the voice flags come from the same string.
public class InappViewsTests : GameTest
{
    void Launch(string remote)
    {
        Restart();
        File.WriteAllText(Path.Combine(dataPath, "remote-settings.json"), remote);
        FreeItemsDLCControl.ReadLocalData();   // the start screen parses the remote settings
    }

    static string Offers(int chances)
    {
        var s = "";
        for (int i = 0; i < chances; i++) s += InappViewsCounter.TryToShowUIView() ? "Y" : "n";
        return s;
    }

    [Fact]
    public void OfferedOnEveryNthChanceWithTheCountKeptAcrossARestart()
    {
        Launch("{\"uiview_inapp_en\": \"frequency=3\"}");
        Assert.Equal("nnYn", Offers(4));
        Launch("{\"uiview_inapp_en\": \"frequency=3\"}");
        Assert.Equal("nYnnY", Offers(5));
        Launch("{}");
        Assert.Equal("nnnYnnnY", Offers(8));
        Launch("{\"uiview_inapp_en\": \"frequency=0\"}");
        Assert.Equal("nnnn", Offers(4));
    }

    [Fact]
    public void VoiceFlagsDefaultToOnAndAutoVoiceFollowsThePlayersSwitchUnlessForced()
    {
        Launch("{}");
        Assert.True(InappRemoteSettingsManager.forceVoice);
        Assert.True(InappRemoteSettingsManager.touchVoice);
        MgLocalPrefsWrapper.SaveBool("persVoiceoverEnabled", false);
        MgLocalPrefsWrapper.TriggerSaveToFile();
        Assert.True(InappRemoteSettingsManager.autoVoice);
        Launch("{\"uiview_inapp_en\": \"forceVoice=false;touchVoice=0;autoVoice=true\"}");
        Assert.False(InappRemoteSettingsManager.forceVoice);
        Assert.False(InappRemoteSettingsManager.touchVoice);
        Assert.False(InappRemoteSettingsManager.autoVoice);
        MgLocalPrefsWrapper.SaveBool("persVoiceoverEnabled", true);
        Assert.True(InappRemoteSettingsManager.autoVoice);
    }
}
