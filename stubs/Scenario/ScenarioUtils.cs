// Stand-in for the studio's scenario engine: its sound and animation helpers (ScenarioUtils, Anim, AnimBasic).
using UnityEngine;

public static class ScenarioUtils
{
    public static void PlaySound(AudioClip clip) => PlaySound(clip, 1f);

    public static void PlaySound(AudioClip clip, float volume)
    {
        if (clip != null) Audio.PlaySound(clip, volume, 1f, false, false, null, null);
    }

    // By name: the voice clip the game resolves, else the resource "Sounds/<name>".
    public static void PlaySound(string name, float volume) =>
        PlaySound(ScenarioPlayer.voiceClipResolver?.Invoke(name) ?? Resources.Load<AudioClip>("Sounds/" + name), volume);

    public static void PlayWithSound(GameObject obj, string anim) => Anim.PlayWithSound(obj, anim);
}

public static class Anim
{
    public static AnimBasic PlayWithSound(GameObject obj, string clipName) => PlayWithSound(obj, clipName, 1f);

    // Plays the clip of the object's Animation at that speed (-1: backwards from its end).
    public static AnimBasic PlayWithSound(GameObject obj, string clipName, float speed)
    {
        var b = AnimBasic.Create(obj, clipName);
        var state = b.animation != null ? b.animation[clipName] : null;
        if (state != null)
        {
            state.speed = speed;
            b.animation.Play(clipName);
        }
        return b;
    }
}

// A handle on one clip of an object's Animation.
public class AnimBasic
{
    internal Animation animation;
    internal string clip;

    public static AnimBasic Create(GameObject obj, string clipName) =>
        new AnimBasic { animation = obj != null ? obj.GetComponent<Animation>() : null, clip = clipName };

    public bool isPlaying => animation != null && animation.IsPlaying(clip);
}
