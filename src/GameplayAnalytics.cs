/// <summary>
/// Sends some analytics
/// </summary>
public static class GameplayAnalytics
{
  #region Fields

  /// <summary>
  /// Do not touch it, it used only for game data events
  /// </summary>
  private static readonly string _GAME_DATA_EVENT = "GameMode";

  private static bool _logMessagesToConsole = false;

  #endregion Fields

  #region Functions


  #region MainFunctions

  /// <summary>
  /// Sends statistics about choosed letter in array
  /// </summary>
  public static void TouchOnLetter(int letterIndex, bool locked)
  {
    // Only the lock state goes into the event action; which letter was touched travels in the
    // label as language plus index, e.g. "en_3".
    string letterState = locked ? "locked" : "unlocked";
    string eventCategory = "Letters";
    // Russian keeps the bare "Letters" category, every other language gets its own, e.g.
    // "Letters_en".
    if(AppStateProxy.CurrentLang != MageAppUILang.ru)
    {
      eventCategory += "_" + AppStateProxy.CurrentLangStr;
    }
    UnityAnalyticsWrapper.SendEvent(eventCategory, letterState, AppStateProxy.CurrentLangStr + "_" + letterIndex, _logMessagesToConsole);
  }

  /// <summary>
  /// Sends statistics about what game mode user is using: first or second
  /// </summary>
  /// <param name="action">First or Second mode</param>
  public static void GameMode(string action)
  {
    UnityAnalyticsWrapper.SendEvent(_GAME_DATA_EVENT, "touch", action, _logMessagesToConsole);
  }

  /// <summary>
  /// Sends statistics about user stages during drawing letter from perspective to letter
  /// </summary>
  /// <param name="stage">What stage of game does user reach</param>
  public static void DrawPersStages(string stage)
  {
    UnityAnalyticsWrapper.SendEvent(_GAME_DATA_EVENT, "drawing_pers", stage, _logMessagesToConsole);
  }

  /// <summary>
  /// Sends statistics about user stages during drawing letter from letter to perspective
  /// </summary>
  /// <param name="stage">What stage of game does user reach</param>
  public static void DrawLetterStages(string stage)
  {
    UnityAnalyticsWrapper.SendEvent(_GAME_DATA_EVENT, "drawing_letter", stage, _logMessagesToConsole);
  }

  /// <summary>
  /// Send statistics about user stages during any mode of the game
  /// </summary>
  /// <param name="stage">Stages to determine</param>
  /// <param name="startFromPers">True if game starts from perspective</param>
  public static void GameStages(string stage, bool startFromPers)
  {
    // Routes to the perspective-first or letter-first event so the two orders land in separate
    // actions of the same category.
    if (startFromPers)
    {
      DrawPersStages(stage);
    }
    else
    {
      DrawLetterStages(stage);
    }
  }

  /// <summary>
  /// Sends the number of letter drawn attempts
  /// </summary>
  /// <param name="number">Number of attempts</param>
  public static void LetterRepeatsCounter(int number)
  {
    UnityAnalyticsWrapper.SendEvent(_GAME_DATA_EVENT, "repeats_letter", ConvertCounterToString(number), _logMessagesToConsole);
  }

  /// <summary>
  /// Sends the number of gif dance repeats
  /// </summary>
  /// <param name="number">Number of repeats</param>
  public static void DanceRepeatsCounter(int number)
  {
    UnityAnalyticsWrapper.SendEvent(_GAME_DATA_EVENT, "repeats_dance", ConvertCounterToString(number), _logMessagesToConsole);
  }
  #endregion MainFunctions

  #region AdditionalFunctions

  /// <summary>
  /// Converts int counter to range counter
  /// </summary>
  /// <param name="number">Number to convert</param>
  /// <returns>Number range</returns>
  private static string ConvertCounterToString(int number)
  {
    string counter = string.Empty;
    // Counts up to 8 are sent as exact values, which keeps the set of labels small: 3 -> "3", 12
    // -> "9-15", 20 -> "15+". Zero and negative values also fall here and are sent as they are.
    if (number <= 8)
    {
      counter = number.ToString();
    }
    else if (number <= 15)
    {
      counter = "9-15";
    }
    else
    {
      counter = "15+";
    }
    return counter;
  }
  #endregion AdditionalFunctions

  #endregion Functions
}
