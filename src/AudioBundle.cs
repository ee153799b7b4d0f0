using System.Collections.Generic;
using RENNOVIA.FileStorage;
using UnityEngine;

/// <summary>
/// The current language's voice clips, downloaded from the file storage (AppSettings
/// FileStorage.StorageForAudioLoader) as the listing voice/&lt;lang&gt;.json of clip names and
/// lengths; the clips are blank placeholders of those lengths. The scenario player's voiceB lines
/// take their clips from here.
/// </summary>
[MonoBehaviourSingleton(true, false, true)]
public class AudioBundle : MonoBehaviourSingleton<AudioBundle>
{
    public DownloadingProgress DownloadingProgress;

    private MageAppUILang _bundleLang = MageAppUILang.none;
    private Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();

    void Awake()
    {
        ScenarioPlayer.voiceClipResolver = GetAudioClip;
    }

    /// <summary>
    /// Starts loading the current language's bundle unless it is loaded or loading; a failed load
    /// is tried again on the next call.
    /// </summary>
    public void UpdateBundle()
    {
        MageAppUILang lang = AppStateProxy.CurrentLang;
        if (lang == _bundleLang && DownloadingProgress != null)
        {
            return;
        }
        StopAllCoroutines();
        _bundleLang = lang;
        _clips = new Dictionary<string, AudioClip>();
        DownloadingProgress = Client.Download(this, AppSettings.instance.FileStorage.StorageForAudioLoader, "voice/" + lang + ".json", (listing) => OnBundleLoaded(listing));
    }

    private void OnBundleLoaded(string listing)
    {
        if (listing == null)
        {
            _bundleLang = MageAppUILang.none;
            return;
        }
        JSONObject lengths = new JSONObject(listing);
        for (int i = 0; i < lengths.Count; i++)
        {
            _clips[lengths.keys[i]] = AudioClip.Create(lengths.keys[i], (float)lengths[i].n);
        }
    }

    public AudioClip GetAudioClip(string name)
    {
        AudioClip clip;
        return name != null && _clips.TryGetValue(name, out clip) ? clip : null;
    }
}
