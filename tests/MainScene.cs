/*
 * Drives the main scene as a player would. Load registers the scenes, opens the main one and runs
 * eight seconds so it settles, which the other helpers need because they look up live scene
 * objects. Each tap asserts that it landed, and PlayUntil paints drawables frame by frame until
 * its condition holds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The example's main scene, driven as a player would.
static class MainScene
{
    public static void Load()
    {
        Scenes.RegisterAll();
        SceneManager.LoadScene(Scenes.Main);
        EngineHost.Run(8f);
    }

    public static void Tap(string widget) => Assert.True(MouseEmulator.Tap(Object.FindObjectsOfType<SpriteGUIWidget>().First(w => w.name.Contains(widget))));

    public static void TapLetter(int index)
    {
        Assert.True(MouseEmulator.TapCollider(Object.FindObjectsOfType<TouchOnLetter>().First(t => t.letterIndex == index).gameObject));
        EngineHost.Run(1f);
    }

    // Frames until done, the player colouring whatever the game offers to colour.
    public static void PlayUntil(Func<bool> done)
    {
        // The cap is 30 × 300 = 9000 frames, and the assert after the loop makes a condition that
        // never comes true fail the test instead of looping forever.
        for (int i = 0; i < 30 * 300 && !done(); i++)
        {
            EngineHost.Frame();
            // A zero average alpha marks a drawable that is still unpainted; when none is left,
            // the null-conditional skips painting for that frame.
            Object.FindObjectsOfType<ContourDrawable>().FirstOrDefault(d => d.IsLiving && d.AverageColor.a == 0)?.Paint(1f);
        }
        Assert.True(done());
    }

    public static int[] Grid() => Object.FindObjectsOfType<TouchOnLetter>().Select(t => t.letterIndex).OrderBy(i => i).ToArray();
}
