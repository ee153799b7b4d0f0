/*
 * Tests that PromoAnimationClip and PromoAnimationScenario do nothing when their Animation, clip
 * name, root, reset or play object is missing, or when a part lacks a ScenarioPlayer. They also
 * test that stopping a playing scenario ends its play. AssertInert calls the shared
 * IPromoAnimationItem entry points and requires each coroutine to finish on its first MoveNext
 * with isPlaying false.
 */
using RENNOVIA.Services.CrossPromotion;
using UnityEngine;
using Xunit;

public class PromoAnimationItemsTests : GameTest
{
    static void AssertInert(IPromoAnimationItem item)
    {
        item.SetFirstFrame();
        item.Stop();
        Assert.False(item.SetFirstFrameAsync().MoveNext());
        Assert.False(item.PlayAsync().MoveNext());
        Assert.False(item.isPlaying);
    }

    [Fact]
    public void ClipWithoutAnimationOrClipDoesNothing()
    {
        var anim = new GameObject("icon").AddComponent<Animation>();
        anim.AddClip(new AnimationClip("intro", 1f), "intro");
        // The three cases are a null Animation, an empty clip name, and a name never added to the
        // Animation.
        foreach (var clip in new[] { new PromoAnimationClip(null, "intro"), new PromoAnimationClip(anim, ""), new PromoAnimationClip(anim, "outro") })
        {
            AssertInert(clip);
            Assert.False(clip.SetLastFrameAsync().MoveNext());
            Assert.Equal(0f, clip.GetClipLength());
        }
        Assert.False(anim.isPlaying);

        // A working clip turns inert once its Animation is destroyed.
        var live = new PromoAnimationClip(anim, "intro");
        Assert.Equal(1f, live.GetClipLength());
        // Object.Destroy takes effect at the end of the frame, so a frame runs before the clip is
        // checked again.
        Object.Destroy(anim.gameObject);
        EngineHost.Frame();
        AssertInert(live);
        Assert.Equal(0f, live.GetClipLength());
    }

    [Fact]
    public void ScenarioWithoutItsObjectsOrPlayersDoesNothing()
    {
        GameObject Obj(string name, bool player)
        {
            var go = new GameObject(name);
            if (player) go.AddComponent<ScenarioPlayer>();
            return go;
        }
        var root = Obj("icon", false);
        // Templates are put away even when a part has no ScenarioPlayer; no copy is made.
        var reset = Obj("reset", true);
        var play = Obj("play", false);
        AssertInert(new PromoAnimationScenario(root, reset, play));
        Assert.False(reset.activeSelf || play.activeSelf);
        reset = Obj("reset", false);
        play = Obj("play", true);
        AssertInert(new PromoAnimationScenario(root, reset, play));
        Assert.False(reset.activeSelf || play.activeSelf);
        EngineHost.Frame();
        // FindObjectsOfType skips inactive objects, so this shows only that no active copy was
        // spawned.
        Assert.Empty(Object.FindObjectsOfType<ScenarioPlayer>());

        AssertInert(new PromoAnimationScenario(null, Obj("reset", true), Obj("play", true)));
        AssertInert(new PromoAnimationScenario(root, null, Obj("play", true)));
        AssertInert(new PromoAnimationScenario(root, Obj("reset", true), null));
    }

    // Stopped while its play copy runs: the copy goes and the play ends.
    [Fact]
    public void StoppingAPlayingScenarioEndsItsPlay()
    {
        var root = new GameObject("icon");
        var reset = new GameObject("reset");
        reset.AddComponent<ScenarioPlayer>();
        var play = new GameObject("play");
        // "wait 5" keeps the play copy running well past the one second that follows.
        play.AddComponent<ScenarioPlayer>().source_code.lines = new[] { "wait 5" };
        var item = new PromoAnimationScenario(root, reset, play);
        // The coroutine needs a MonoBehaviour to run on, here a controller added to the root.
        root.AddComponent<PromoAnimationController>().StartCoroutine(item.PlayAsync());
        EngineHost.Run(1f);
        Assert.True(item.isPlaying);
        item.Stop();
        EngineHost.Run(0.1f);
        Assert.False(item.isPlaying);
        Assert.Empty(Object.FindObjectsOfType<ScenarioPlayer>());
    }
}
