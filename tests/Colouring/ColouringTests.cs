using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Colouring on the game screen, driven through the example's main scene (GUI_Reactions_New and its helpers).
public class ColouringTests : GameTest
{
    static ContourAnalyzisSettings Cas => MonoBehaviourSingleton<ContourAnalyzisSettings>.Instance;
    static StageDraw Stage => ScenarioStages.Stage_Draw;

    static Transform Widget(string name) => Object.FindObjectsOfType<SpriteGUIWidget>().First(w => w.name.Contains(name)).transform;

    static void Tap(string widget, float then = 0.1f)
    {
        MainScene.Tap(widget);
        EngineHost.Run(then);
    }

    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 30 * 60 && !done(); i++) EngineHost.Frame();
        Assert.True(done());
    }

    // Letter 1's character waits to be coloured: its first zone shown, the random swatch's first colour picked, no voice
    // speaking (a speaking voice silences the colour names).
    static void StartColouring()
    {
        MainScene.Load();
        MainScene.TapLetter(1);
        Until(() => Stage.Current != null && !Stage.IsTransitionaryState && Cas.MarkerColor.a == 255
            && AudioController.GetGroup(Audio.GroupName_Voice).SoundsCount == 0);
    }

    static bool Playing(string clip) => Object.FindObjectsOfType<AudioSource>().Any(a => a.isPlaying && a.clip?.name == clip);

    [Fact]
    public void SwatchTapSetsTheMarkerAndItsPaintReachesTheTintAndTheSavedFile()
    {
        StartColouring();
        Tap(":color=255,0,0", 0.5f);
        Assert.Equal(new Color32(255, 0, 0, 255), Cas.MarkerColor);
        Assert.False(Cas.MarkerIsEraser);
        Assert.True(Playing("RED"));
        var red = Widget(":color=255,0,0");
        var others = Object.FindObjectsOfType<SpriteGUIWidget>().Where(w => w.name.Contains(":color=") && w.transform != red).ToList();
        Assert.All(others, w => Assert.True(w.transform.localPosition.z > red.localPosition.z));   // red in front
        Assert.True(red.localScale.x > 1.25f);                                                       // and grown
        Assert.All(others, w => Assert.True(w.transform.localScale.x < 1.05f));

        var body = Stage.Current;
        body.Paint(0.5f);
        EngineHost.Frame();
        Assert.Equal(new Color(1f, 0f, 0f, 1f), body.GetComponentInChildren<CopyDrawColor>().GetComponent<Renderer>().material.color);
        Assert.True(File.Exists(Path.Combine(dataPath, "SavedTextures", "Pers_A", "body_en", "painting.txt")));   // per language outside Russian

        // The camera: a frame is saved; the widget takes no tap until the encoding is over.
        var camera = Widget(":camera").GetComponent<SpriteGUIWidget>();
        Tap(":camera", 0f);
        EngineHost.Frame();
        Assert.Single(Directory.GetFiles(Path.Combine(dataPath, "Screenshots")));
        Assert.False(MouseEmulator.Tap(camera));
        EngineHost.Run(0.3f);
        Tap(":camera");
        Assert.Equal(2, Directory.GetFiles(Path.Combine(dataPath, "Screenshots")).Length);

        // The cheat fills what is left with the marker; home ends the game.
        Tap(":cheat");
        Assert.All(body.transform.parent.GetComponentsInChildren<ContourDrawable>(),
            d => Assert.Equal(new Color32(255, 0, 0, 255), d.AverageColor));
        var sent = new List<string>();
        Messenger.broadcasting += (name, args) => sent.Add(string.Join(" ", args.Prepend(name)));
        Tap(":home");
        Assert.Contains("StopGame end", sent);
    }

    [Fact]
    public void RandomSwatchGoesThroughThePoolBeforeAnyColourRepeats()
    {
        StartColouring();
        // The random swatch is the choice at the start: the stage start already spun it once.
        var picks = new List<string> { Cas.MarkerColor.ToString() };
        for (int i = 0; i < 8; i++)
        {
            Tap(":color=random", 1.2f);
            picks.Add(Cas.MarkerColor.ToString());
        }
        var pool = new[] { "255,0,0", "0,230,0", "0,125,255", "178,0,178", "253,246,18", "166,92,41", "255,50,170", "0,0,0" }
            .Select(c => c.Split(',').Select(byte.Parse).ToArray()).Select(c => new Color32(c[0], c[1], c[2], 255).ToString());
        Assert.Equal(pool.OrderBy(c => c), picks.Take(8).OrderBy(c => c));
        Assert.NotEqual(picks[7], picks[8]);   // a new round never starts with the colour just shown
    }

    // A drawing GUI without the random swatch: a stage step after a colour was picked keeps that colour.
    [Fact]
    public void WithoutTheRandomSwatchAStageStepKeepsThePickedColour()
    {
        Scenes.RegisterAll();
        EngineHost.RegisterScene(Scenes.Main, () =>
        {
            Scenes.BuildMain();
            var reactions = Object.FindObjectOfType<GameScreensSwitcher>().drawScreenObj.GetComponentInChildren<GUI_Reactions_New>(true);
            reactions.random_emitter = null;
            var random = reactions.transform.Find("Pencils/10_color:color=random");
            random.SetParent(null);
            Object.Destroy(random.gameObject);
        });
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.Main);
        EngineHost.Run(8f);
        MainScene.TapLetter(1);
        Until(() => Stage.Current != null && !Stage.IsTransitionaryState);
        Tap(":color=255,0,0");
        var body = Stage.Current;
        body.Paint(1f);
        Until(() => Stage.Current != body);
        EngineHost.Run(0.2f);
        Assert.Equal(new Color32(255, 0, 0, 255), Cas.MarkerColor);
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void EraserLastsUntilTheStageStepsOrAColourIsPicked()
    {
        StartColouring();
        Tap(":color=0,125,255");
        var body = Stage.Current;
        body.Paint(0.5f);
        Tap("=eraser");
        Assert.True(Cas.MarkerIsEraser);
        body.Paint(0.2f);
        Tap(":next", 0.3f);
        Assert.NotSame(body, Stage.Current);
        Assert.False(Cas.MarkerIsEraser);                              // the last colour is back
        Assert.Equal(new Color32(0, 125, 255, 255), Cas.MarkerColor);
        Tap("=eraser");
        Assert.True(Cas.MarkerIsEraser);
        Tap(":color=random");
        Assert.False(Cas.MarkerIsEraser);
    }

    [Fact]
    public void ArrowsAreLockedDuringTheTransitionAndShareOneCoolDown()
    {
        StartColouring();
        var body = Stage.Current;
        Tap(":next");
        Assert.Same(body, Stage.Current);   // nothing painted yet
        body.Paint(1f);
        Until(() => Stage.Current != body); // done: the stage steps on by itself (no arrow, no cool-down)
        var head = Stage.Current;
        Tap(":prev");
        Assert.Same(head, Stage.Current);   // its transition (0.5 s) runs
        EngineHost.Run(0.5f);
        Tap(":prev");
        Assert.Same(body, Stage.Current);
        EngineHost.Run(0.3f);               // the arrow's transition (0.3 s) is over, the cool-down (0.5 s) is not
        Tap(":next");
        Assert.Same(body, Stage.Current);
        EngineHost.Run(0.2f);
        Tap(":next");
        Assert.Same(head, Stage.Current);
    }
}
