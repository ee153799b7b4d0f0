// Stand-in for the AudioController audio-toolkit script: named sounds in groups, each played by an engine AudioSource
// on one kept hidden object.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public class Sound
    {
        internal string name, group;
        internal bool loop;
        internal AudioSource source;
        internal bool isPlaying => source != null && source.isPlaying;
        public float volume { get => source.volume; set => source.volume = value; }
    }

    public class Group
    {
        internal string name;
        // Sounds of this group that are playing now.
        public int SoundsCount { get { int n = 0; foreach (var s in sounds.Values) if (s.group == name && s.isPlaying) n++; return n; } }
    }

    static AudioController instance;
    static readonly Dictionary<string, Sound> sounds = new Dictionary<string, Sound>();
    static readonly Dictionary<string, Group> groups = new Dictionary<string, Group>();

    static AudioController() { EngineHost.Resetting += () => { sounds.Clear(); groups.Clear(); }; }

    public static void Play(string name, AudioClip clip, float volume, bool loop) => Play(name, clip, volume, loop, null);

    // Plays clip as the sound `name` (restarting it if it plays already), in `group` when given.
    internal static Sound Play(string name, AudioClip clip, float volume, bool loop, string group)
    {
        if (instance == null)
        {
            sounds.Clear();
            var go = new GameObject("[AudioController]");
            instance = go.AddComponent<AudioController>();
            DontDestroyOnLoad(go);
        }
        if (!sounds.TryGetValue(name, out var sound))
            sounds[name] = sound = new Sound { name = name, source = instance.gameObject.AddComponent<AudioSource>() };
        if (group != null && !groups.ContainsKey(group)) groups[group] = new Group { name = group };
        sound.group = group;
        sound.loop = loop;
        sound.source.Stop();
        sound.source.clip = clip;
        sound.source.volume = volume;
        sound.source.Play();
        return sound;
    }

    // The sound last played under `name`, or null.
    internal static Sound FindSound(string name) => sounds.TryGetValue(name, out var s) ? s : null;

    // Null for a group no sound was ever played in.
    public static Group GetGroup(string name) => name != null && groups.TryGetValue(name, out var g) ? g : null;

    // Looping sounds start again when their clip has run out.
    void Update()
    {
        foreach (var s in sounds.Values)
            if (s.loop && !s.source.isPlaying) s.source.Play();
    }
}
