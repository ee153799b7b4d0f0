/*
 * Tracks which letters are completed in each language and which letter is current, as static game
 * state keyed by the current app language. Completion is kept in a bool array per language,
 * created when first needed, which callers address from one. RegisterLetterState counts every
 * in-range call. After as many calls as the alphabet has letters, it marks the language as loaded
 * and raises FinishGettingLangProgressEvent. Completing the final letter sets the one-shot
 * CompletedLastLetter flag only after that. The current letter index per language is read from
 * local prefs on first access and saved back when it changes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Beldero.Utils;

public static class GameProgress
{
	#region Properties
		public static bool IsEmpty // Is count of all completed letters equals zero?
		{
			get
			{
				return _CurrentLangProgressCount == 0;
			}
		}

		/// <summary>
		/// One-shot flag: a read that finds it set clears it, so only the first read after the last
		/// letter is completed returns true.
		/// </summary>
		public static bool CompletedLastLetter
		{
			get
			{
				if(_completedLastLetter)
        {
          _completedLastLetter = false;
          return true;
        }
        return false;
			}
		}
	#endregion

	#region Fields
		private static string _CURRENT_LETTER_INDEX_PREFS_KEY_PREFIX = "currentLetter_";
		private static int _DEFAULT_LETTER_INDEX = 1;


    private static bool _completedLastLetter = false;

    private static MageAppUILang _currentLang;

    /// <summary>
    /// Counts RegisterLetterState calls, completed or not, and is not reset on a language change;
    /// it goes back to zero when it reaches the alphabet length.
    /// </summary>
    private static int _lettersCounter = 0;

    /// <summary>
    /// Per language, true while its progress still has to be gathered; built on first access
    /// through _GetLangProgress.
    /// </summary>
    private static Dictionary<MageAppUILang, bool> _getLangProgress;

    #region Progress

    private class LangProgress
		{
			public bool[] progressPerLetter; // If letter is completed then change index value to true

			public LangProgress(MageAppUILang lang)
			{
				// Length is the alphabet length clamped to 0..1000, so a negative length gives an
				// empty array.
				progressPerLetter = new bool[Mathf.Clamp(AlphabetsData.GetAlphabetLength(lang), 0, 1000)];
				for (int i = 0; i < progressPerLetter.Length; ++i)
				{
					progressPerLetter[i] = false;
				}
			}
		}

    /// <summary>
    /// Each language enabled in supportedLang starts as true; FinishGettingLangProgress sets the
    /// current one to false.
    /// </summary>
    private static Dictionary<MageAppUILang, bool> _GetLangProgress
    {
      get
      {
        if(_getLangProgress == null)
        {
          _getLangProgress = new Dictionary<MageAppUILang, bool>();
          // Read languages from AppSettings
          foreach(KeyValuePair<MageAppUILang,bool> pair in AppSettings.instance.ui.supportedLang)
          {
            if(pair.Value)
            {
              _getLangProgress.Add(pair.Key, true);
            }
          }
        }
        return _getLangProgress;
      }
    }

    /// <summary>
    /// True when the current language has no entry or its entry is still true; false only after
    /// FinishGettingLangProgress has run for it.
    /// </summary>
    public static bool NeedToGetLangProgress
    {
      get
      {
        return !_GetLangProgress.ContainsKey(AppStateProxy.CurrentLang)
            || _GetLangProgress[AppStateProxy.CurrentLang];
      }
    }

    private static Dictionary<MageAppUILang, LangProgress> _progressContainer;
    private static Dictionary<MageAppUILang, LangProgress> _Progress
    {
      get
      {
        if(_progressContainer == null)
        {
          _progressContainer = new Dictionary<MageAppUILang, LangProgress>();
        }
        return _progressContainer;
      }
      set{ _progressContainer = value; }
    }
    private static bool[] _currentLangProgressContainer;
		private static bool[] _CurrentLangProgress
		{
			get
			{
				// The cached array is taken on the first read and refreshed when the language changes;
				// until then every read returns the same array from _Progress.
				if(_currentLangProgressContainer == null || _currentLang != AppStateProxy.CurrentLang)
				{
					_currentLang = AppStateProxy.CurrentLang;
					CheckLanguageProgressExistence(_currentLang);
					// This is the same array object held in _Progress, so writes made through
					// _Progress show up here without a refresh.
					_currentLangProgressContainer = _Progress[_currentLang].progressPerLetter;
				}
				return _currentLangProgressContainer;
			}
		}

		private static int _CurrentLangProgressCount // just reads all indexes of progressPerLetter array and counts all true indexes
		{
			get
			{
				int count = 0;
				foreach (bool letterCompleted in _CurrentLangProgress)
				{
					if (letterCompleted)
					{
						++count;
					}
				}
				return count;
			}
		}


    /// <summary>
    /// Indexes outside 1..alphabet length are ignored and do not advance the counter. Only the
    /// first completion of a letter changes the array. It can set CompletedLastLetter only once
    /// progress is loaded, so loading an already finished alphabet does not trigger it.
    /// </summary>
    public static void RegisterLetterState(int letterNonZeroIndex, bool letterWasCompleted)
    {
      MageAppUILang currentLang = AppStateProxy.CurrentLang;
      if(letterNonZeroIndex <= 0 || letterNonZeroIndex > AlphabetsData.GetAlphabetLength(currentLang))
      {
        return;
      }
      if(letterWasCompleted)
      {
        CheckLanguageProgressExistence(currentLang);
        if (!_Progress[currentLang].progressPerLetter[letterNonZeroIndex - 1])// this will protect from sending completed letter event twice
        {
					_Progress[currentLang].progressPerLetter[letterNonZeroIndex - 1] = true;
					if(!NeedToGetLangProgress && _CurrentLangProgressCount == AlphabetsData.AlphabetLength)
					{
						_completedLastLetter = true;
					}
        }
      }

      // Every in-range call counts; with a 33-letter alphabet the 33rd call resets the counter,
      // marks the language loaded and fires the event.
      ++_lettersCounter;
      if(_lettersCounter >= AlphabetsData.GetAlphabetLength(currentLang))
      {
        _lettersCounter = 0;
        FinishGettingLangProgress();
        if(FinishGettingLangProgressEvent != null)
        {
          FinishGettingLangProgressEvent();
        }
      }
    }

    /// <summary>
    /// Returns false for indexes outside 1..alphabet length; otherwise creates the language's array
    /// if missing and reads index minus one.
    /// </summary>
    public static bool GetLetterProgress(int letterNonZeroIndex)// means if it completed or not
		{
			MageAppUILang lang = AppStateProxy.CurrentLang;
			if (letterNonZeroIndex <= 0 || letterNonZeroIndex > AlphabetsData.GetAlphabetLength(lang))
			{
				return false;
			}
			CheckLanguageProgressExistence(lang);
			return _Progress[lang].progressPerLetter[letterNonZeroIndex - 1];
		}
		public static Action FinishGettingLangProgressEvent; // Invoke this event when progress is received


    /// <summary>
    /// Sets the current language's entry to false, adding it if absent, so NeedToGetLangProgress
    /// turns false.
    /// </summary>
    private static void FinishGettingLangProgress()
    {
      if(_GetLangProgress.ContainsKey(AppStateProxy.CurrentLang))
      {
        _GetLangProgress[AppStateProxy.CurrentLang] = false;
      }
      else
      {
        _GetLangProgress.Add(AppStateProxy.CurrentLang, false);
      }
    }
    /// <summary>
    /// Adds an all-false LangProgress only when the language has none, so existing progress is
    /// never replaced.
    /// </summary>
    private static void CheckLanguageProgressExistence(MageAppUILang lang)
    {
      if(!_Progress.ContainsKey(lang))
      {
        _Progress.Add(lang, new LangProgress(AppStateProxy.CurrentLang));
      }
    }
    #endregion Progress

    #region CurrentLetter
    private static Dictionary<MageAppUILang, int> _currentLetterIndexesContainer;
    /// <summary>
    /// Built on first access from local prefs, one entry per enabled language, keyed by the prefix
    /// plus the language name and defaulting to 1.
    /// </summary>
    private static Dictionary<MageAppUILang, int> _CurrentLetterIndexes
    {
      get
      {
        if(_currentLetterIndexesContainer == null)
        {
          _currentLetterIndexesContainer = new Dictionary<MageAppUILang, int>();
          // Read languages from AppSettings
          foreach(KeyValuePair<MageAppUILang, bool> pair in AppSettings.instance.ui.supportedLang)
          {
            if(pair.Value)
            {
              _currentLetterIndexesContainer.Add(pair.Key, MgLocalPrefsWrapper.GetInt(_CURRENT_LETTER_INDEX_PREFS_KEY_PREFIX + EnumTools.GetName<MageAppUILang>(pair.Key), _DEFAULT_LETTER_INDEX));
            }
          }
        }
        return _currentLetterIndexesContainer;
      }
    }

    /// <summary>
    /// Gets current index of the letter, depending on current langauge
    /// </summary>
    /// <returns>Current index of the letter, depending on current langauge</returns>
    public static int GetCurrentLetterIndex()
		{
			if(_CurrentLetterIndexes.ContainsKey(AppStateProxy.CurrentLang))
      {
        return _CurrentLetterIndexes[AppStateProxy.CurrentLang];
      }
      // Languages missing from the dictionary fall back to index 1.
      return _DEFAULT_LETTER_INDEX;
		}
    /// <summary>
    /// Sets current index of the letter by current langauge
    /// </summary>
    /// <param name="newIndex">New current index of the letter</param>
		public static void SetCurrentLetterIndex(int newIndex)
		{
			int curIndex = GetCurrentLetterIndex();
			// Writes only when the value differs: updates the entry in memory, adding it if
			// missing, and saves it to local prefs under the prefix plus CurrentLangStr.
			if (curIndex != newIndex)
			{
				if(_CurrentLetterIndexes.ContainsKey(AppStateProxy.CurrentLang))
        {
          // Reading _CurrentLetterIndexes just above has already built the container, so the raw
          // field is non-null here.
          _currentLetterIndexesContainer[AppStateProxy.CurrentLang] = newIndex;
        }
        else
        {
          _currentLetterIndexesContainer.Add(AppStateProxy.CurrentLang, newIndex);
        }
				MgLocalPrefsWrapper.SaveInt(_CURRENT_LETTER_INDEX_PREFS_KEY_PREFIX + AppStateProxy.CurrentLangStr, newIndex);
			}
		}
    #endregion CurrentLetter
  #endregion
}
