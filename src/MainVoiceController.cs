/*
 * Plays voice prompts through this object's AudioSource: an in-app clip while the purchase UI is
 * open, and a repeating in-time clip after an idle delay. Messenger events drive the purchase
 * path. Update starts the WaitPlay countdown while _isTimePlay is set, and when the countdown ends
 * WaitPlay may play the in-time clip and set the flag again, so the cycle repeats. Start fetches
 * the source, so methods that touch _audioSource need it to have run. All fades share _isFade, so
 * a second fade is never started over a running one.
 */
using System.Collections;
using System.Collections.Generic;
using Beldero.Utils;
using UnityEngine;

public class MainVoiceController : MonoSingleton<MainVoiceController>
{
	private AudioSource _audioSource;

	/// <summary>
	/// Seconds left before the in-time clip. It is set to the delay, or to the delay plus the clip
	/// length once a clip starts, and WaitPlay counts it down.
	/// </summary>
	private float _waitTime;

	private float _fadeTime;

	/// <summary>
	/// While this is true, Update starts WaitPlay. WaitPlay clears it on entry, so only one
	/// countdown runs, and setting it true mid-countdown ends that countdown.
	/// </summary>
	private bool _isTimePlay;

	private bool _isFade;

	private const string _IN_TIME_AUDIO_NAME = "MAIN_IN_TIME";

	private const string _IN_APP_AUDIO_NAME = "MAIN_IN_APP";

	/// <summary>
	/// Set when the purchase UI demands voice. It lets PlayAudio re-enable a disabled source, and
	/// OnCloseUIView clears it.
	/// </summary>
	private bool _inappForced;

	public float fadeAudio = 0.5f;

	private float _WaitTime
	{
		get
		{
			return GameplayDLCControl.DrawMoreAudioDelay;
		}
	}

	private bool _InTimeAudioIsEnabled
	{
		get
		{
			return !GameProgress.IsEmpty && GameplayDLCControl.IsDrawMoreAudioEnabled;
		}
	}

	/// <summary>
	/// A playing clip is faded out (one already fading is not faded again) and the reset happens
	/// after the fade time; an idle source is reset at once.
	/// </summary>
	public void Enable(bool isEnable)
	{
		if (_audioSource.isPlaying)
		{
			if (!_isFade) StartCoroutine(FadeOut(_audioSource, _fadeTime));
			StartCoroutine(MgCoroutineHelper.WaitThenCallback(_fadeTime, delegate
			{
				ResetAll(isEnable);
			}));
		}
		else
		{
			ResetAll(isEnable);
		}
	}

	private void ResetAll(bool isEnable)
	{
		// Stopped by string name, matching how Update starts it, so a running countdown ends and
		// the next one starts from the fresh delay.
		StopCoroutine("WaitPlay");
		_waitTime = _WaitTime;
		_audioSource.enabled = isEnable;
		_audioSource.clip = null;
		_isTimePlay = isEnable;
	}

	private string GetAudioClipName(PlayState playState)
	{
		switch (playState)
		{
		case PlayState.inAppAudio:
			return _IN_APP_AUDIO_NAME;
		case PlayState.inTimeAudio:
			return _IN_TIME_AUDIO_NAME;
		default:
			return string.Empty;
		}
	}

	private void PlayAudio(PlayState playState)
	{
		// A disabled source plays only when the purchase UI forced voice; in that case it is
		// re-enabled with no clip.
		if (!_audioSource.enabled)
		{
			if (_inappForced)
			{
				_audioSource.clip = null;
				_audioSource.enabled = true;
			}
			else
			{
				return;
			}
		}
		else
		{
			_inappForced = false;
		}
		// A clip that is still sounding makes the new clip wait out the fade: with fadeAudio 0.5
		// the new clip starts 0.5 s later.
		float delayTime = 0f;
		if (_audioSource.isPlaying && !_isFade)
		{
			StartCoroutine(FadeOut(_audioSource, _fadeTime));
			delayTime = _fadeTime;
		}
		else if (_audioSource.isPlaying && _isFade)
		{
			delayTime = _fadeTime;
		}
		StartCoroutine(MgCoroutineHelper.WaitThenCallback(delayTime, delegate
		{
			if (MonoBehaviourSingleton<AudioBundle>.Instance == null)
			{
				// Without an AudioBundle the clip is loaded from Resources under the current
				// language folder.
				_audioSource.clip = Resources.Load("Sounds/" + GlobalSingletonBehaviour<AppState>.instance.currentLang + "/" + GetAudioClipName(playState)) as AudioClip;
			}
			else
			{
				MonoBehaviourSingleton<AudioBundle>.Instance.UpdateBundle();
				_audioSource.clip = MonoBehaviourSingleton<AudioBundle>.Instance.GetAudioClip(GetAudioClipName(playState));
			}
			_audioSource.Play();
			// The next in-time prompt comes after the configured delay plus this clip's length.
			_waitTime = _WaitTime + _audioSource.clip.length;
		}));
	}

	private void StopAudio(PlayState playState)
	{
		if (!_audioSource.enabled)
		{
			return;
		}
		if (!_audioSource.isPlaying)
		{
			return;
		}
		// It fades only when the playing clip is the one asked about, so stopping the in-app voice
		// leaves an in-time clip playing.
		if (_audioSource.clip.name == GetAudioClipName(playState) && !_isFade)
		{
			StartCoroutine(FadeOut(_audioSource, _fadeTime));
		}
	}

	private IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
	{
		_isFade = true;
		float startVolume = audioSource.volume;
		AudioClip fadedClip = audioSource.clip;
		while (audioSource.volume > 0f)
		{
			// Volume drops linearly and reaches zero in about FadeTime seconds: a start volume of
			// 1 with a 0.5 s fade loses 2 per second.
			audioSource.volume -= startVolume * Time.deltaTime / FadeTime;
			yield return null;
		}
		// A clip PlayAudio started after its fade time, while this loop took its last frame, plays on.
		if (audioSource.clip == fadedClip)
		{
			audioSource.Stop();
			audioSource.clip = null;
		}
		audioSource.volume = startVolume;
		_isFade = false;
	}

	private IEnumerator WaitPlay()
	{
		_isTimePlay = false;
		float startWait = _waitTime;
		while (_waitTime > 0f)
		{
			if (_isTimePlay)
			{
				yield break;
			}
			// startWait cancels out, so each frame subtracts real elapsed seconds.
			_waitTime -= startWait * Time.deltaTime / startWait;
			yield return null;
		}
		if (PersVoiceoverState.IsEnabled)
		{
			PlayAudio(PlayState.inTimeAudio);
		}
		// Re-arms the loop so that Update starts the next countdown with the same wait.
		_isTimePlay = true;
		_waitTime = startWait;
	}

	private void RunInTimeAudio()
	{
		_fadeTime = fadeAudio;
		_waitTime = _WaitTime;
		// In-time voice runs only when progress exists and the DLC setting allows it.
		_isTimePlay = _InTimeAudioIsEnabled;
	}

	private void WaitAndRunInTimeAudio()
	{
		// It unsubscribes itself, so it runs once.
		GameProgress.FinishGettingLangProgressEvent -= WaitAndRunInTimeAudio;
		RunInTimeAudio();
	}

	private void OnCreateUIView(string activeProductId, GameObject parentUIView)
	{
		// Plays when voice is forced and touch voice is on, or when touch voice is on and
		// voiceover is enabled.
		if (InappRemoteSettingsManager.forceVoice && InappRemoteSettingsManager.touchVoice || (InappRemoteSettingsManager.touchVoice && PersVoiceoverState.IsEnabled))
		{
			_inappForced = true;
			PlayAudio(PlayState.inAppAudio);
		}
	}

	private void OnCloseUIView(bool refreshBoughtProducts)
	{
		this.StopAudio(PlayState.inAppAudio);
		if (_inappForced)
		{
			_audioSource.clip = null;
			_audioSource.enabled = true;
			_inappForced = false;
		}
	}

	private void Awake()
	{
		Messenger.AddListener<string, GameObject>("mg_iapCreateUIView", OnCreateUIView);
		Messenger.AddListener<bool>("mg_iapCloseUIView", OnCloseUIView);
	}

	private void Start()
	{
		_audioSource = GetComponent<AudioSource>();
		// The source starts enabled only when voiceover is on.
		_audioSource.enabled = PersVoiceoverState.IsEnabled;
		if (GameProgress.NeedToGetLangProgress)
		{
			GameProgress.FinishGettingLangProgressEvent += WaitAndRunInTimeAudio;
		}
		else
		{
			RunInTimeAudio();
		}
	}

	private void Update()
	{
		if (_isTimePlay && _audioSource.enabled)
		{
			StartCoroutine("WaitPlay");
		}
	}

	private void OnDestroy()
	{
		GameProgress.FinishGettingLangProgressEvent -= WaitAndRunInTimeAudio;
		// Each listener is removed only while its event is still in Messenger's table.
		if (Messenger.eventTable.ContainsKey("mg_iapCreateUIView"))
		{
			Messenger.RemoveListener<string, GameObject>("mg_iapCreateUIView", OnCreateUIView);
		}
		if (Messenger.eventTable.ContainsKey("mg_iapCloseUIView"))
		{
			Messenger.RemoveListener<bool>("mg_iapCloseUIView", OnCloseUIView);
		}
	}
}
