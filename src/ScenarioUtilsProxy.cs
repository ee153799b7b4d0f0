using System.Collections;
using UnityEngine;

/// <summary>
/// The game's side of the scenario engine: the variable the drawing stage sets to 1 once the
/// character is drawn, and fading out the sounds.
/// </summary>
public static class ScenarioUtilsProxy
{
    private class SoundFader : MonoBehaviour { }

    private static SoundFader _fader;

    public static string EndDrawVariableName
    {
        get { return "[endDraw]"; }
    }

    public static bool EndDrawVariableValue
    {
        get { return ScenarioPlayer.GetIntVar(EndDrawVariableName) == 1; }
        set { ScenarioPlayer.SetIntVar(EndDrawVariableName, value ? 1 : 0); }
    }

    /// <summary>
    /// Brings every playing sound's volume to the given one over the duration.
    /// </summary>
    public static void FadeAllSounds(float duration, float volume)
    {
        if (_fader == null)
        {
            GameObject faderObj = new GameObject("ScenarioUtilsProxy.SoundFader");
            Object.DontDestroyOnLoad(faderObj);
            _fader = faderObj.AddComponent<SoundFader>();
        }
        foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
        {
            if (source.isPlaying)
            {
                _fader.StartCoroutine(Fade(source, duration, volume));
            }
        }
    }

    private static IEnumerator Fade(AudioSource source, float duration, float volume)
    {
        float startVolume = source.volume;
        for (float t = 0f; t < duration && source != null; t += Time.deltaTime)
        {
            source.volume = Mathf.Lerp(startVolume, volume, t / duration);
            yield return null;
        }
        if (source != null)
        {
            source.volume = volume;
        }
    }
}
