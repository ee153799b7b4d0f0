/// <summary>
/// The player's switch for the characters' voiceovers, kept in local prefs; on by default.
/// </summary>
public static class PersVoiceoverState
{
    private const string _PREFS_KEY = "persVoiceoverEnabled";

    public static bool IsEnabled
    {
        get { return MgLocalPrefsWrapper.ConvertIntToBool(MgLocalPrefsWrapper.GetInt(_PREFS_KEY, 1)); }
    }
}
