/// <summary>
/// The app state's language; the string is always the enum name of the enum value, so prefs keys
/// written with one and read with the other agree.
/// </summary>
public static class AppStateProxy
{
    public static MageAppUILang CurrentLang
    {
        get { return AppState.instance.currentLang; }
    }

    public static string CurrentLangStr
    {
        get { return CurrentLang.ToString(); }
    }
}
