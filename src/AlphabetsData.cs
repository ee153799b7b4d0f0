using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The alphabets of the supported languages, read once from Resources/Alphabets.json
/// ({"_alphabets": {"en": ...}}): per language its hint voiceover, its "next character" phrase and
/// its letters in order (letter index 1 is the first entry).
/// </summary>
public class AlphabetsData : MgBaseJSONData<AlphabetsData>
{
    [Serializable]
    public class Letter
    {
        public string letter = string.Empty;
        public string uni = string.Empty;
        public string pers = string.Empty;
        public string voice = string.Empty;
        public int intro;
        public float scale = 1f;
    }

    [Serializable]
    public class LangAlphabet
    {
        public string hint = string.Empty;
        public string nextPers = string.Empty;
        public List<Letter> letters = new List<Letter>();
    }

    private const string _DATA_PATH = "Alphabets";
    private static AlphabetsData _data;

    [SerializeField]
    private Dictionary<MageAppUILang, LangAlphabet> _alphabets = new Dictionary<MageAppUILang, LangAlphabet>();

    private static Dictionary<MageAppUILang, LangAlphabet> _Alphabets
    {
        get
        {
            if (_data == null)
            {
                TextAsset asset = Resources.Load<TextAsset>(_DATA_PATH);
                _data = asset != null ? CreateFromString(asset.text) : null;
                if (_data == null)
                {
                    Debug.LogError("AlphabetsData: no alphabets in Resources/" + _DATA_PATH);
                    _data = new AlphabetsData();
                }
            }
            return _data._alphabets;
        }
    }

    /// <summary>
    /// A language the data file does not hold has an empty alphabet.
    /// </summary>
    public static LangAlphabet GetAlphabet(MageAppUILang lang)
    {
        LangAlphabet alphabet;
        return _Alphabets.TryGetValue(lang, out alphabet) ? alphabet : new LangAlphabet();
    }

    /// <summary>
    /// The letter at a 1-based index of the current language; an index outside the alphabet gives
    /// an empty letter.
    /// </summary>
    public static Letter GetLetter(int letterNonZeroIndex)
    {
        List<Letter> letters = GetAlphabet(AppStateProxy.CurrentLang).letters;
        return letterNonZeroIndex >= 1 && letterNonZeroIndex <= letters.Count ? letters[letterNonZeroIndex - 1] : new Letter();
    }

    public static int AlphabetLength
    {
        get { return GetAlphabetLength(AppStateProxy.CurrentLang); }
    }

    public static int GetAlphabetLength(MageAppUILang lang)
    {
        return GetAlphabet(lang).letters.Count;
    }
}
