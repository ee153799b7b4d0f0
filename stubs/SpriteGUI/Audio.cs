// Stand-in for the studio's audio facade (Beldero Audio) over the AudioController plug-in.
using UnityEngine;

public static class Audio
{
    public static string GroupName_Voice = "Voice";

    // The sound last played under that name (see AudioController), or null.
    public static AudioController.Sound FindSound(string name) => AudioController.FindSound(name);

    // Plays the clip as the sound of its name in `group` (default "Music" or "SFX"); after `delay`
    // seconds when given. There is no pitch here (nothing is heard).
    public static void PlaySound(AudioClip clip, float volume, float pitch, bool loop, bool isMusic, float? delay, string group)
    {
        if (clip == null) return;
        group = group ?? (isMusic ? "Music" : "SFX");
        if (delay > 0f) new GameObject("[Audio delay]").AddComponent<Delayed>().Set(clip, volume, loop, group, delay.Value);
        else AudioController.Play(clip.name, clip, volume, loop, group);
    }

    class Delayed : MonoBehaviour
    {
        AudioClip _clip;
        float _volume, _at;
        bool _loop;
        string _group;

        internal void Set(AudioClip clip, float volume, bool loop, string group, float delay)
        {
            (_clip, _volume, _loop, _group, _at) = (clip, volume, loop, group, Time.time + delay);
        }

        void Update()
        {
            if (Time.time < _at) return;
            AudioController.Play(_clip.name, _clip, _volume, _loop, _group);
            Destroy(gameObject);
        }
    }
}
