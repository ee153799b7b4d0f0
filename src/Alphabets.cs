using UnityEngine;

/// <summary>
/// Letter data of the current language by 1-based letter index (see AlphabetsData).
/// </summary>
public static class Alphabets
{
    public static string GetLetterName(int i)
    {
        return AlphabetsData.GetLetter(i).letter;
    }

    /// <summary>
    /// Name of the shared "uni" prefab of the letter; empty when the letter has its own.
    /// </summary>
    public static string TryToGetUniversalLetter(int i)
    {
        return AlphabetsData.GetLetter(i).uni;
    }

    public static string GetPersPrefabName(int i)
    {
        return AlphabetsData.GetLetter(i).pers;
    }

    /// <summary>
    /// The character's voiceover clips are "prefix_01", "prefix_02" and so on.
    /// </summary>
    public static string GetPersAudioPrefix(int i)
    {
        return AlphabetsData.GetLetter(i).voice;
    }

    /// <summary>
    /// Index of the letter's intro voiceover among the character's clips.
    /// </summary>
    public static int GetLetterAudioIntroIndex(int i)
    {
        return AlphabetsData.GetLetter(i).intro;
    }

    public static Vector3 GetLetterLangScale(int i)
    {
        return Vector3.one * AlphabetsData.GetLetter(i).scale;
    }

    public static string GetHintVoiceoverName()
    {
        return AlphabetsData.GetAlphabet(AppStateProxy.CurrentLang).hint;
    }

    public static string CurrentLangPersWithNextPersPhrase
    {
        get { return AlphabetsData.GetAlphabet(AppStateProxy.CurrentLang).nextPers; }
    }
}
