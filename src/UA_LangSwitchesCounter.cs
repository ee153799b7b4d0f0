/*
 * Reports language-switching analytics, but only when the app is multi-language. While running, it
 * times how long each language stays active and how long it takes the user to return to a language
 * left earlier. Both times are sent as minute ranges on each language-change message. It also
 * counts switches, in total and per language, in PlayerPrefs. On the next start those stored
 * counts are sent as events and reset to zero.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Analytics;

using Beldero.Utils;

public class UA_LangSwitchesCounter : GlobalSingletonBehaviour<UA_LangSwitchesCounter>
{
  private const string _PLAYER_PREFS_KEY = "LangSwitches";
  private int _switchesCounter;

  private float _timer;
  private MageAppUILang _timerLang;

  /// <summary>
  /// Maps each language left during this run to the realtimeSinceStartup value at the moment it was
  /// left.
  /// </summary>
  private Dictionary<MageAppUILang, float> _returnTimers;

  #region MainFunctions

  /// <summary>
  /// Converts seconds count to ranges
  /// </summary>
  /// <param name="seconds">Count of seconds</param>
  /// <returns>String range</returns>
  private string SecondsToMinutes(float seconds)
  {
    string minuteCounter = string.Empty;
    // Whole minutes pick a bucket: 250 s gives 4 and "4-5 minutes", 400 s gives 6 and "5-7
    // minutes", 1300 s gives 21 and "20+ minutes".
    int currentMinutesInt = Mathf.FloorToInt(seconds / 60.0f);
    if (currentMinutesInt <= 4)
    {
      minuteCounter = currentMinutesInt + "-" + (currentMinutesInt + 1) + " minutes";
    }
    else if (currentMinutesInt <= 6)
    {
      minuteCounter = "5-7 minutes";
    }
    else if (currentMinutesInt <= 9)
    {
      minuteCounter = "7-10 minutes";
    }
    else if (currentMinutesInt <= 14)
    {
      minuteCounter = "10-15 minutes";
    }
    else if (currentMinutesInt <= 19)
    {
      minuteCounter = "15-20 minutes";
    }
    else
    {

      minuteCounter = "20+ minutes";
    }
    return minuteCounter;
  }

  private void SendEvent(string eventSuffix, MageAppUILang lang, float seconds)
  {
    string eventValue = SecondsToMinutes(seconds);
    SendEvent(eventSuffix, lang, eventValue);
  }

  private void SendEvent(string eventSuffix, MageAppUILang lang, string eventValue)
  {
    if(!String.IsNullOrEmpty(eventValue))
    {
      // Groups languages by enum order: values at or after ko go to "ko+", all earlier ones to
      // "en-zh"; the language name is the single parameter key.
      string langGroupSuffix = lang >= MageAppUILang.ko ? "ko+" : "en-zh";
      string eventTitle = "rennovia.cp." + eventSuffix + "." + langGroupSuffix;
      Analytics.CustomEvent(eventTitle, new Dictionary<string,object>
      {
        { lang.ToString(), eventValue }
      });
    }
  }

  private void SendLangTimerEvent(MageAppUILang lang, float seconds)
  {
    SendEvent("activeLangTimer", lang, seconds);
  }

  private void SendLangReturnTimerEvent(MageAppUILang lang, float seconds)
  {
    SendEvent("returnToLangTimer", lang, seconds);
  }
  #endregion

  #region CallbackFunctions

  /// <summary>
  /// Called when app lang is changed
  /// </summary>
  private void OnLangChangedMsg()
  {
    // If the new language was left earlier in this run, sends the time since it was left and drops
    // its entry.
    if (_returnTimers.ContainsKey(GlobalSingletonBehaviour<AppState>.instance.currentLang))
    {
      SendLangReturnTimerEvent(GlobalSingletonBehaviour<AppState>.instance.currentLang, Time.realtimeSinceStartup - _returnTimers[GlobalSingletonBehaviour<AppState>.instance.currentLang]);
      _returnTimers.Remove(GlobalSingletonBehaviour<AppState>.instance.currentLang);
    }

    // Stamps the time the previous language was left, overwriting any older stamp.
    if (!_returnTimers.ContainsKey(_timerLang))
    {
      _returnTimers.Add(_timerLang, Time.realtimeSinceStartup);
    }
    else
    {
      _returnTimers[_timerLang] = Time.realtimeSinceStartup;
    }

    // Sends how long the previous language was active, then restarts the timer for the new one.
    SendLangTimerEvent(_timerLang, Time.realtimeSinceStartup - _timer);
    _timer = Time.realtimeSinceStartup;
    _timerLang = GlobalSingletonBehaviour<AppState>.instance.currentLang;

    // Total and per-language counts are saved at once so that Start on a later run can report
    // them.
    _switchesCounter++;
    PlayerPrefs.SetInt(_PLAYER_PREFS_KEY, _switchesCounter);

    string langCounterPrefs = _PLAYER_PREFS_KEY + "_" + GlobalSingletonBehaviour<AppState>.instance.currentLangStr;
    PlayerPrefs.SetInt(langCounterPrefs, PlayerPrefs.GetInt(langCounterPrefs, 0) + 1);
    PlayerPrefs.Save();
  }

  #endregion

  #region CallbackFunctions

  protected override void DoAwake()
  {
    // In single-language apps nothing is set up and no listener is added, so _returnTimers stays
    // null.
    if (!AppSettings.instance.ui.isMultiLang)
    {
      return;
    }
    _returnTimers = new Dictionary<MageAppUILang, float>();
    _timer = Time.realtimeSinceStartup;
    _timerLang = GlobalSingletonBehaviour<AppState>.instance.currentLang;
    Messenger.AddListener(SendLangChangedEvent.langChangedMsg, OnLangChangedMsg);
  }

  void Start()
  {
    if (!AppSettings.instance.ui.isMultiLang)
    {
      return;
    }
    // -1 means the key was never written; once it exists, every start sends the stored total,
    // including 0, and then resets it.
    int switches = PlayerPrefs.GetInt(_PLAYER_PREFS_KEY, -1);
    if(switches!=-1)
    {
      string eventTitle = "rennovia.cp.langSwitches";
      Analytics.CustomEvent(eventTitle, new Dictionary<string, object>
      {
        { "switches", switches.ToString() }
      });
      PlayerPrefs.SetInt(_PLAYER_PREFS_KEY, 0);
    }
    foreach(KeyValuePair<MageAppUILang,bool> pair in AppSettings.instance.ui.supportedLang)
    {
      if(pair.Value)
      {
        string langCounterPrefs = _PLAYER_PREFS_KEY + "_" + pair.Key.ToString();
        int langActiveCount = PlayerPrefs.GetInt(langCounterPrefs, 0);
        // Per-language counts are sent only when nonzero, then reset.
        if(langActiveCount!=0)
        {
          SendEvent("activeLangCount", pair.Key, langActiveCount.ToString());
          PlayerPrefs.SetInt(langCounterPrefs, 0);
        }
      }
    }
    PlayerPrefs.Save();
  }

  protected override void DoDestroy()
  {
    // Skips when settings exist and the app is single-language; removes the listener only if the
    // message still has an entry in the event table.
    if (AppSettings.instance != null && !AppSettings.instance.ui.isMultiLang)
    {
      return;
    }
    if (Messenger.eventTable.ContainsKey(SendLangChangedEvent.langChangedMsg))
    {
      Messenger.RemoveListener(SendLangChangedEvent.langChangedMsg, OnLangChangedMsg);
    }
  }
  #endregion
}
