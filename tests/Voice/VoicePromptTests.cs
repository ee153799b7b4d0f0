using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start screen's voice prompts (MainVoiceController) and the purchase screen's narration (InappAutoAudio).
public class VoicePromptTests : GameTest
{
    AudioSource _voice;
    IAPUILockButton _lock;

    // The start screen's part: MainVoiceController with its AudioSource, the main in-app button with its view
    // container, the purchase view prefab holding InappAutoAudio, and the voice bundle loaded.
    void Scene(bool voicesOn)
    {
        MgLocalPrefsWrapper.SaveBool("persVoiceoverEnabled", voicesOn);
        var view = new GameObject("InApp_en");
        view.AddComponent<InappAutoAudio>().audioSource = view.AddComponent<AudioSource>();
        EngineHost.RegisterResource("UI/Views/InApp_en", view);
        var screen = new GameObject("StartScreen");
        var controller = new GameObject("MainVoiceController");
        controller.transform.parent = screen.transform;
        _voice = controller.AddComponent<AudioSource>();
        controller.AddComponent<MainVoiceController>();
        _lock = new GameObject("MainInApp").AddComponent<IAPUILockButton>();
        _lock.productName = "com.example.alphabet.unlockall";
        _lock.parentInAppUIView = new GameObject("InAppContainer");
        EngineHost.Frame();
        AudioBundle.Instance.UpdateBundle();
        EngineHost.Run(4f);
    }

    // One pass over the alphabet's characters, as GetObjectDrawState reports them: letter 1 drawn or none.
    static float Progress(bool drawn)
    {
        for (int i = 1; i <= AlphabetsData.GetAlphabetLength(MageAppUILang.en); i++)
            GameProgress.RegisterLetterState(i, drawn && i == 1);
        return Time.time;
    }

    static bool Playing(AudioSource source, string clip) => source.isPlaying && source.clip.name == clip;

    // Frames until cond holds or max seconds passed; answers the seconds waited.
    static float Until(Func<bool> cond, float max)
    {
        float start = Time.time;
        while (!cond() && Time.time - start < max) EngineHost.Frame();
        return Time.time - start;
    }

    AudioSource Narration => UnityEngine.Object.FindObjectOfType<InappAutoAudio>().audioSource;

    [Fact]
    public void IdlePromptPlaysAfterTheDelayAgainAfterItEndsAndStopsOnLetterTap()
    {
        Scene(true);
        Progress(true);
        Until(() => Playing(_voice, "MAIN_IN_TIME"), 100f);
        Assert.InRange(Until(() => !_voice.isPlaying, 10f), 3.9f, 4.1f);
        Assert.InRange(Until(() => Playing(_voice, "MAIN_IN_TIME"), 100f), 44.9f, 45.2f);

        MonoSingleton<MainVoiceController>.Instance.Enable(false);
        EngineHost.Run(0.25f);
        Assert.True(Playing(_voice, "MAIN_IN_TIME") && _voice.volume < 0.75f);
        Assert.InRange(Until(() => !_voice.isPlaying, 1f), 0.2f, 0.35f);
        Assert.Equal(100f, Until(() => _voice.isPlaying, 100f), 1);
    }

    // The example's main scene with letter 1 painted: the start screen's pass finds it done, the prompt comes after
    // GameplayDLCControl's delay and a tap on a letter stops it.
    [Fact]
    public void MainSceneStartScreenPlaysTheIdlePromptAfterItsDelayUntilALetterIsTapped()
    {
        Painted("Pers_A");
        MainScene.Load();
        var voice = UnityEngine.Object.FindObjectOfType<MainVoiceController>().GetComponent<AudioSource>();
        EngineHost.Run(GameplayDLCControl.DrawMoreAudioDelay - 8f);
        Assert.False(voice.isPlaying);
        EngineHost.Run(1f);
        Assert.True(Playing(voice, "MAIN_IN_TIME"));
        MainScene.TapLetter(2);
        Assert.False(voice.isPlaying);
    }

    [Fact]
    public void InAppViewFadesTheIdlePromptBeforeItsOwnAndFadesThatOnClose()
    {
        Scene(true);
        Progress(true);
        Until(() => Playing(_voice, "MAIN_IN_TIME"), 100f);
        EngineHost.Run(1f);
        _lock.Touch();
        EngineHost.Run(0.25f);
        Assert.True(Playing(_voice, "MAIN_IN_TIME") && _voice.volume > 0f && _voice.volume < 0.75f);
        Assert.True(Playing(Narration, "MAIN_09"));
        EngineHost.Run(0.5f);
        Assert.True(Playing(_voice, "MAIN_IN_APP"));
        Assert.Equal(1f, _voice.volume);

        var narration = Narration;
        IAPUILockButton.ClosePurchaseView();
        EngineHost.Run(0.1f);
        Assert.True(Playing(_voice, "MAIN_IN_APP") && _voice.volume < 1f);
        Assert.True(Playing(narration, "MAIN_09") && narration.volume < 1f);
        Assert.InRange(Until(() => !_voice.isPlaying, 1f), 0.3f, 0.5f);
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void NoIdlePromptWithVoicesOffOrNothingDrawn(bool voicesOn, bool drawn)
    {
        Scene(voicesOn);
        Progress(drawn);
        Assert.Equal(200f, Until(() => _voice.isPlaying, 200f), 1);
    }

    // With voices off the in-app prompt and the narration play only when the remote settings force the voice.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void InAppVoiceWithVoicesOffOnlyWhenForced(bool forced)
    {
        if (!forced) File.WriteAllText(Path.Combine(dataPath, "remote-settings.json"), "{\"uiview_inapp_en\": \"forceVoice=false\"}");
        Scene(false);
        FreeItemsDLCControl.ReadLocalData();
        _lock.Touch();
        EngineHost.Run(0.1f);
        Assert.Equal(forced, Playing(_voice, "MAIN_IN_APP"));
        Assert.Equal(forced, Playing(Narration, "MAIN_09"));
    }
}
