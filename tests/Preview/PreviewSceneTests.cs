/*
 * Each test loads a preview scene, calls its controller's button methods directly and reads the
 * result from the scene's UI Text labels. Load registers the scenes, loads one by index and runs
 * the engine a second before any label is read. Shows and Measured check or parse those labels.
 * Playing a scenario locks navigation until it ends. Persistence is checked by saving PlayerPrefs,
 * restarting and loading the scene again.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The animation and sound preview scenes of the example, driven through their buttons' methods.
// Each example character names HAPPY (DRAW), JUMP (INTRO), IDLE (PRELETTER) and JUMP again (ACT) in its
// scenarios; PLAY dances (DANCE, 2.5 s), ACT jumps (JUMP, 1.2 s). The sounds are Alarm, Bell, Drum, Whistle.
public class PreviewSceneTests : GameTest
{
    static void Load(int scene)
    {
        Scenes.RegisterAll();
        SceneManager.LoadScene(scene);
        EngineHost.Run(1f);
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// A null dur skips the duration label. After a wrap, the tests check only the name and
    /// counter.
    /// </summary>
    static void Shows(string name, string num, string dur = null)
    {
        Assert.Equal(name, Text("animName"));
        Assert.Equal(num, Text("animNum"));
        if (dur != null) Assert.Equal(dur, Text("animDur"));
    }

    /// <summary>
    /// Cuts the label's fixed prefix, spelled as the scene writes it, and parses the rest
    /// invariantly. For example, "Animation Duraction: 2.7" gives 2.7 in any locale.
    /// </summary>
    static float Measured() => float.Parse(Text("animDur").Substring("Animation Duraction: ".Length), CultureInfo.InvariantCulture);

    [Fact]
    public void AnimationsSceneStepsThroughClipsPlaysThemAndRemembersTheCharacter()
    {
        Load(Scenes.Animations);
        var c = Object.FindObjectOfType<AnimationSceneController>();
        // The counter shows current and last index, so four clips read 0/3 to 3/3. Next from 3
        // wraps to 0, and Prev from 0 wraps back to 3.
        Shows("Pers_A\nHAPPY", "0/3", "Animation Duraction: 1");
        c.NextAnimation();
        Shows("Pers_A\nJUMP", "1/3", "Animation Duraction: 1.2");
        c.NextAnimation();
        Shows("Pers_A\nIDLE", "2/3", "Animation Duraction: 1");
        c.NextAnimation();
        Shows("Pers_A\nPLAY", "3/3", "Need to Calculate");
        c.NextAnimation();
        Shows("Pers_A\nHAPPY", "0/3");
        c.PrevAnimation();
        Shows("Pers_A\nPLAY", "3/3", "Need to Calculate");

        // The play scenario runs from a copy; navigation waits for its end, then its length is shown.
        c.PlayAnimation();
        // Half a second in, the copy and ButtonOn exist. The navigation calls below leave PLAY
        // shown. At 3.5 s the 2.5 s dance has ended and the measured length lies between 2.5 and
        // 3.
        EngineHost.Run(0.5f);
        Assert.NotNull(GameObject.Find("PLAY(Clone)"));
        Assert.NotNull(GameObject.Find("ButtonOn"));
        c.NextAnimation();
        c.NextCharacter();
        c.PrevCharacter();
        Shows("Pers_A\nPLAY", "3/3", "Need to Calculate");
        EngineHost.Run(3f);
        Assert.Null(GameObject.Find("ButtonOn"));
        Assert.InRange(Measured(), 2.5f, 3f);

        // A single clip plays for its own length on the object the scenario line names.
        c.PrevAnimation();
        c.PlayAnimation();
        EngineHost.Frame();
        Assert.True(GameObject.Find("Pers_A").GetComponent<Animation>().IsPlaying("IDLE"));
        // IDLE is still playing, so this step is ignored. After 1.1 s, past its 1 s length, the
        // next step moves to JUMP.
        c.PrevAnimation();
        Shows("Pers_A\nIDLE", "2/3");
        EngineHost.Run(1.1f);
        c.PrevAnimation();
        Shows("Pers_A\nJUMP", "1/3");

        // Characters wrap both ways; the last one shown is where the next launch starts.
        c.NextCharacter();
        Shows("Pers_B\nHAPPY", "0/3");
        c.PrevCharacter();
        // From Pers_B, the first step reaches Pers_A and the second wraps to Pers_D.
        c.PrevCharacter();
        Shows("Pers_D\nHAPPY", "0/3");
        c.NextCharacter();
        c.PrevCharacter();
        PlayerPrefs.Save();   // as on closing the app
        Restart();
        Load(Scenes.Animations);
        Shows("Pers_D\nHAPPY", "0/3");
        Assert.True(GameObject.Find("Pers_D").activeSelf);
        // GameObject.Find only sees active objects, so Pers_A is hidden or absent after the
        // relaunch.
        Assert.Null(GameObject.Find("Pers_A"));
    }

    [Fact]
    public void NewAnimationsSceneHasAnActSlotForEveryCharacterButTheWagon()
    {
        Load(Scenes.AnimationsNew);
        var c = Object.FindObjectOfType<AnimationSceneController_new>();
        // Five slots, 0/4, with ACT at index 3.
        Shows("Pers_A\nHAPPY", "0/4", "Animation Duraction: 1");
        c.PrevAnimation();
        Shows("Pers_A\nPLAY", "4/4", "Need to Calculate");
        c.PrevAnimation();
        Shows("Pers_A\nACT", "3/4", "Need to Calculate");
        c.PlayAnimation();
        EngineHost.Run(0.5f);
        Assert.NotNull(GameObject.Find("ACT(Clone)"));
        c.PrevAnimation();
        EngineHost.Run(2f);
        Shows("Pers_A\nACT", "3/4");
        // ACT jumps for 1.2 s, so the measured length lies between 1.2 and 1.7.
        Assert.InRange(Measured(), 1.2f, 1.7f);
        c.NextAnimation();
        c.NextAnimation();
        Shows("Pers_A\nHAPPY", "0/4");

        c.PrevCharacter();
        // The wagon has no ACT slot: three clips, 0/3. Next from it wraps to Pers_A.
        Shows("wagon\nHAPPY", "0/3");
        c.PrevAnimation();
        Shows("wagon\nPLAY", "3/3", "Need to Calculate");
        c.PrevAnimation();
        Shows("wagon\nIDLE", "2/3", "Animation Duraction: 1");
        c.NextCharacter();
        Shows("Pers_A\nHAPPY", "0/4");
    }

    [Fact]
    public void SoundsSceneStepsThroughTheClipsAndRemembersForwardSteps()
    {
        Load(Scenes.Sounds);
        var c = Object.FindObjectOfType<SoundsSceneController>();
        var audio = c.GetComponent<AudioSource>();
        Assert.Equal("Alarm\n0/3", Text("SoundName"));
        Assert.False(audio.isPlaying);
        c.NextSound();
        Assert.Equal("Bell\n1/3", Text("SoundName"));
        Assert.True(audio.isPlaying);
        Assert.Equal("Bell", audio.clip.name);
        c.PrevSound();
        c.PrevSound();
        // Two Prev steps from Bell go to Alarm, then wrap to Whistle, index 3.
        Assert.Equal("Whistle\n3/3", Text("SoundName"));
        EngineHost.Run(2f);
        c.RepeatSound();
        Assert.True(audio.isPlaying);
        Assert.Equal("Whistle", audio.clip.name);
        PlayerPrefs.Save();
        Restart();
        Load(Scenes.Sounds);
        c = Object.FindObjectOfType<SoundsSceneController>();
        // Bell, not Whistle, comes back. Only the forward step was stored. Three Next steps then
        // go 2, 3 and wrap to 0.
        Assert.Equal("Bell\n1/3", Text("SoundName"));
        c.NextSound();
        c.NextSound();
        c.NextSound();
        Assert.Equal("Alarm\n0/3", Text("SoundName"));
    }
}
