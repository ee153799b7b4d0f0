using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Reads and rewrites scenario lines: indentation (leading tabs/spaces), then space-separated
/// tokens (command, arguments, key=value fields, flags such as "async"). Rewriting keeps the rest of
/// the line as it is. Forms: wait, setactive &lt;0|1&gt;, anim/sound with V=, and the main camera
/// lines "camanim &lt;clip&gt;|custom|supercustom [time=&lt;t&gt;] [async] [reverse]" (see the README).
/// </summary>
public static class ScenarioTools
{
    #region Line parts

    public static string GetLineTab(string line)
    {
        return line.Substring(0, line.Length - RemoveLineTab(line).Length);
    }

    public static string RemoveLineTab(string line)
    {
        return line.TrimStart(' ', '\t');
    }

    private static List<string> Tokens(string line)
    {
        return new List<string>(RemoveLineTab(line).Split(new char[] { ' ', '\t', '\u0002' }, System.StringSplitOptions.RemoveEmptyEntries));
    }

    private static string Str(float v)
    {
        return v.ToString(CultureInfo.InvariantCulture);
    }

    private static bool TryParse(string s, out float v)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
    }

    private static string GetField(List<string> tokens, string key)
    {
        string field = tokens.Find(t => t.StartsWith(key + "="));
        return field == null ? null : field.Substring(key.Length + 1);
    }

    /// <summary>
    /// Sets the key=value field (appended when missing); the rest of the line is kept as it is.
    /// </summary>
    private static string SetField(string line, string key, string value)
    {
        Regex field = new Regex(@"(?<=^|[\s\u0002])" + key + @"=[^\s\u0002]*");
        return field.IsMatch(line) ? field.Replace(line, key + "=" + value, 1) : line.TrimEnd() + " " + key + "=" + value;
    }

    /// <summary>
    /// Adds or removes a flag token such as "async".
    /// </summary>
    private static string SetFlag(string line, string flag, bool on)
    {
        line = Regex.Replace(line, @"[ \t]+" + flag + @"(?=$|[\s\u0002])", string.Empty);
        return on ? line.TrimEnd() + " " + flag : line;
    }

    #endregion Line parts

    #region Commands

    public static float ParseWaitComand(string line, float def)
    {
        List<string> tokens = Tokens(line);
        float seconds;
        return tokens.Count > 1 && tokens[0] == "wait" && TryParse(tokens[1], out seconds) ? seconds : def;
    }

    /// <summary>
    /// The setactive line with its state set to flag (1 shows, 0 hides the object it names).
    /// </summary>
    public static string InvertSetactiveCommand(string line, int flag)
    {
        return Regex.Replace(line, @"(?<=\bsetactive[ \t]+)[01](?=$|[\s\u0002])", flag.ToString());
    }

    public static string SetVolume(string line, float v)
    {
        return SetField(line, "V", Str(v));
    }

    /// <summary>
    /// How long an anim or camanim line runs: its time field, else the length of the clip it names
    /// (an Animation in the scene holding it, else Resources "Animation/&lt;clip&gt;"), else 0. With
    /// async false it is how long the line holds the scenario, which is 0 for an async line.
    /// </summary>
    public static float GetAnimLength(string line, bool async)
    {
        List<string> tokens = Tokens(line);
        float length;
        if (tokens.Count < 2 || (!async && tokens.Contains("async")))
        {
            return 0f;
        }
        if (TryParse(GetField(tokens, "time"), out length))
        {
            return length;
        }
        float speed;
        speed = TryParse(GetField(tokens, "speed"), out speed) && speed != 0f ? Mathf.Abs(speed) : 1f;
        foreach (Animation anim in Object.FindObjectsOfType<Animation>())
        {
            AnimationState state = anim[tokens[1]];
            if (state != null)
            {
                return state.length / speed;
            }
        }
        AnimationClip clip = Resources.Load<AnimationClip>("Animation/" + tokens[1]);
        return clip != null ? clip.length / speed : 0f;
    }

    #endregion Commands

    #region Main camera

    public static bool CheckIfLineIsAboutMainCamAnim(string line)
    {
        List<string> tokens = Tokens(line);
        return tokens.Count > 1 && tokens[0] == "camanim";
    }

    public static bool CheckIfLineIsAboutMainCamCustomAnim(string line)
    {
        return CheckIfLineIsAboutMainCamAnim(line) && Tokens(line)[1].EndsWith("custom");
    }

    public static bool CheckIfLineIsAboutMainCamSuperCustomAnim(string line)
    {
        return CheckIfLineIsAboutMainCamAnim(line) && Tokens(line)[1] == "supercustom";
    }

    public static string SetTimeToMainCameraCustomAnim(string line, float t)
    {
        return SetField(line, "time", Str(t));
    }

    public static string SetAsyncToMainCameraCustomAnim(string line, bool a)
    {
        return SetFlag(line, "async", a);
    }

    public static string SetTimeAndAsyncToMainCamAnim(string line, float t, bool a)
    {
        return SetAsyncToMainCameraCustomAnim(SetTimeToMainCameraCustomAnim(line, t), a);
    }

    /// <summary>
    /// The camera move played backwards (the "reverse" flag toggled), lasting t, async or not.
    /// </summary>
    public static string ReverseMainCameraCustomAnim(string line, float t, bool async)
    {
        return SetTimeAndAsyncToMainCamAnim(SetFlag(line, "reverse", !Tokens(line).Contains("reverse")), t, async);
    }

    #endregion Main camera

    #region Variables and lengths

    public static void SetIntVarValue(string name, int value)
    {
        ScenarioPlayer.SetIntVar(name, value);
    }

    public static void SetStringVarValue(string name, string value)
    {
        ScenarioPlayer.SetStringVar(name, value);
    }

    public static void SetGameObjectVarValue(string name, GameObject value)
    {
        ScenarioPlayer.SetGameObjectVar(name, value);
    }

    /// <summary>
    /// Length of the voice clip in the AudioBundle, 0 when it has none.
    /// </summary>
    public static float GetVoiceoverLength(string name)
    {
        AudioClip clip = AudioBundle.Instance.GetAudioClip(name);
        return clip != null ? clip.length : 0f;
    }

    /// <summary>
    /// Length of a sound as a "sound" line finds it: the AudioBundle clip, else Resources
    /// "Sounds/&lt;name&gt;"; 0 when there is none.
    /// </summary>
    public static float GetAudioLength(string name)
    {
        AudioClip clip = AudioBundle.Instance.GetAudioClip(name);
        if (clip == null)
        {
            clip = Resources.Load<AudioClip>("Sounds/" + name);
        }
        return clip != null ? clip.length : 0f;
    }

    #endregion Variables and lengths
}
