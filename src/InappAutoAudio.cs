/*
 * Plays a voice clip when the in-app view starts, if the remote auto-voice setting allows it, and
 * fades it out when the view-closed message arrives.
 */
using UnityEngine;
using System.Collections;
using MTUnityPluginsSupport;
using Bini.Utils;

public class InappAutoAudio:MonoBehaviour
{
	public AudioSource audioSource;
	/// <summary>
	/// Set while a fade coroutine runs, so repeated close messages don't start a second fade.
	/// </summary>
	private bool _isFade;

	private void OnCloseInappView(bool refreshBoughtProducts)
	{
        StopAudio();
    }

    void StopAudio()
    {
        if (audioSource == null || !audioSource.isPlaying)
            return;
        if (!_isFade)
        {
            StartCoroutine(FadeOut(audioSource, .8f));
        }
    }

    IEnumerator FadeOut(AudioSource aSource, float FadeTime)
    {
        _isFade = true;
        float startVolume = aSource.volume;
        // Each frame removes a share of the starting volume, so the fade lasts about FadeTime
        // seconds: from 1.0 over 0.8 s at 60 fps that is about 0.021 a frame, roughly 48 frames. A
        // starting volume of 0 skips the loop.
        while (aSource.volume > 0)
        {
            aSource.volume -= startVolume*Time.deltaTime/FadeTime;
            yield return null;           
        }
        aSource.Stop();
        // The volume is restored after stopping, so the next Play starts at the original level.
        aSource.volume = startVolume;
        aSource.clip = null;
        _isFade = false;
    }

    private void Start()
    {
        if (InappRemoteSettingsManager.autoVoice)
        {
            if (audioSource != null)
            {
                if (MonoBehaviourSingleton<AudioBundle>.Instance != null)
                    audioSource.clip = MonoBehaviourSingleton<AudioBundle>.Instance.GetAudioClip("MAIN_09");
                else
                    Debug.LogWarning("No AudioBundle");
                // Runs even when no AudioBundle was found, with whatever clip is assigned.
                audioSource.Play();
            }
            // The close listener is added only in the auto-voice case.
            Messenger.AddListener<bool>("mg_iapCloseUIView", OnCloseInappView);
        }
    }

    private void OnDestroy()
	{
		if (Messenger.eventTable.ContainsKey("mg_iapCloseUIView"))
		{
			Messenger.RemoveListener<bool>("mg_iapCloseUIView", OnCloseInappView);
		}
	}
}
