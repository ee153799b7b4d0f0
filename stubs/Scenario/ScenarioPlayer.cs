// Stand-in for the studio's scenario engine: ScenarioPlayer, a plain interpreter of scenario lines, and its source-code holder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using RENNOVIA.Services.CrossPromotion;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class ScenarioSourceCode
{
    public string[] lines = new string[0];
    public Object[] objects = new Object[0];
}

// Runs source_code.lines from the top each time it is enabled on an active object, many lines per
// frame in Update until a blocking one; when the last line has run it deactivates its object.
// The line forms are listed in the README (studio-engines section).
public class ScenarioPlayer : MonoBehaviour
{
    public ScenarioSourceCode source_code = new ScenarioSourceCode();

    // Voice clips for `voiceB <name>`; the game's AudioBundle sets it.
    public static Func<string, AudioClip> voiceClipResolver;

    static readonly Dictionary<string, object> vars = new Dictionary<string, object>();
    static ScenarioPlayer() { EngineHost.Resetting += () => vars.Clear(); }

    static string Key(string name) => (name ?? "").Trim().Trim('[', ']');
    public static int GetIntVar(string name) => vars.TryGetValue(Key(name), out var v) ? ToInt(v) : 0;
    public static void SetIntVar(string name, int value) => vars[Key(name)] = value;
    public static void SetStringVar(string name, string value) => vars[Key(name)] = value;
    public static GameObject GetGameObjectVar(string name) => vars.TryGetValue(Key(name), out var v) ? v as GameObject : null;
    public static void SetGameObjectVar(string name, GameObject value) => vars[Key(name)] = value;

    static int ToInt(object v) => v is int i ? i : int.TryParse(v as string, out i) ? i : 0;

    int _pc;
    bool _running;
    Func<bool> _busy;   // the blocking line's "still waiting"

    void OnEnable() { _pc = 0; _busy = null; _running = true; }

    void OnDisable()
    {
        _running = false;
        _busy = null;
        if (ScenarioStages.Stage_Draw.owner == this) ScenarioStages.Stage_Draw.End();
    }

    void Update()
    {
        // 1000 lines at most per frame, so a goto loop without a wait cannot hang the frame.
        for (int steps = 0; _running && steps < 1000; steps++)
        {
            if (_busy != null)
            {
                if (_busy()) return;
                _busy = null;
            }
            var lines = source_code?.lines ?? new string[0];
            if (_pc >= lines.Length)
            {
                _running = false;
                gameObject.SetActive(false);
                return;
            }
            Run(lines, lines[_pc++]);
        }
    }

    static bool Comment(string s) => s.Length == 0 || s[0] == '!' || s.StartsWith("//");

    void Run(string[] lines, string line)
    {
        string s = (line ?? "").Trim();
        if (Comment(s) || s[0] == '@') return;
        var m = Regex.Match(s, @"^(\[[^\]]+\])\s*:=\s*(.*)$");
        if (m.Success)
        {
            string rhs = m.Groups[2].Value.Trim();
            if (rhs.StartsWith("\"")) SetStringVar(m.Groups[1].Value, rhs.Trim('"'));
            else SetIntVar(m.Groups[1].Value, Eval(rhs));
            return;
        }
        var el = TextWithFields.ParseElements(s).ToList();
        var args = el.Skip(1).Where(e => !IsField(e)).ToList();
        string arg1 = args.Count > 0 ? Value(args[0]) : null;
        switch (el[0])
        {
            case "wait":
                Wait(Num(arg1, 0f));
                break;
            case "broadcast":
                if (arg1 == null || !Messenger.eventTable.ContainsKey(arg1)) break;
                if (args.Count > 1) Messenger.Broadcast<string>(arg1, Value(args[1]));
                else Messenger.Broadcast(arg1);
                break;
            case "goto":
            {
                string label = "@" + (arg1 ?? "").TrimStart('@');
                int at = Array.FindIndex(lines, l => (l ?? "").Trim().Split(' ', '\t')[0] == label);
                if (at >= 0) _pc = at + 1;
                else Debug.LogWarning("ScenarioPlayer " + name + ": no label " + label);
                break;
            }
            case "if":
                if (!Condition(s.Substring(2)))
                {
                    while (_pc < lines.Length && Comment((lines[_pc] ?? "").Trim())) _pc++;
                    _pc++;
                }
                break;
            case "setactive":
            {
                var go = Target(el, null);
                if (go != null) go.SetActive(arg1 == null || arg1 == "1" || arg1 == "true");
                break;
            }
            case "voiceB":
            {
                var clip = arg1 == null ? null : voiceClipResolver?.Invoke(arg1);
                if (clip == null) break;
                Audio.PlaySound(clip, Num(Field(el, "V"), 1f), 1f, false, false, null, Audio.GroupName_Voice);
                if (Field(el, "sync") == "1") Wait(clip.length);
                break;
            }
            case "sound":
                if (arg1 != null) ScenarioUtils.PlaySound(arg1, Num(Field(el, "V"), 1f));
                break;
            case "anim":
            case "*anim":
            {
                var go = Target(el, null);
                var a = go != null ? go.GetComponent<Animation>() : null;
                var st = a != null && arg1 != null ? a[arg1] : null;
                if (st == null) break;
                st.speed = Num(Field(el, "speed"), 1f);
                a.Play(arg1);
                if (Async(el, args)) break;
                if (Field(el, "time") != null) Wait(Num(Field(el, "time"), 0f));
                else _busy = () => a != null && a.IsPlaying(arg1);
                break;
            }
            case "nested":
            {
                var go = Target(el, null);
                if (go == null) break;
                go.SetActive(true);
                if (!Async(el, args)) _busy = () => go != null && go.activeSelf;
                break;
            }
            case "draw":
            {
                var root = Target(el, gameObject);
                if (root == null) break;
                var stage = ScenarioStages.Stage_Draw;
                stage.Begin(root.GetComponentsInChildren<ContourDrawable>().Where(d => d.enabled), this);
                _busy = () => stage.owner == this && stage.Tick();
                break;
            }
        }
    }

    void Wait(float seconds)
    {
        float until = Time.time + seconds;
        _busy = () => Time.time < until;
    }

    static bool IsField(string e) => e.StartsWith("&") || (e.Contains('=') && !e.StartsWith("["));

    // `&name=value` or `name=value`; null when absent.
    static string Field(List<string> el, string name)
    {
        foreach (var e in el)
        {
            if (!TextWithFields.IsTag(e, "&" + name + "=") && !TextWithFields.IsTag(e, name + "=")) continue;
            var v = e;
            TextWithFields.TagAndData(ref v);
            return Value(v);
        }
        return null;
    }

    static bool Async(List<string> el, List<string> args) =>
        args.Contains("async") || Field(el, "async") == "1" || Field(el, "async") == "true";

    // `&object=<index into source_code.objects>` or `&object=<GameObject variable>`.
    GameObject Target(List<string> el, GameObject fallback)
    {
        string v = null;
        foreach (var e in el)
            if (TextWithFields.IsTag(e, "&object=") || TextWithFields.IsTag(e, "object=")) { v = e; TextWithFields.TagAndData(ref v); break; }
        if (v == null) return fallback;
        if (int.TryParse(v, out int i))
        {
            var o = source_code?.objects != null && i >= 0 && i < source_code.objects.Length ? source_code.objects[i] : null;
            return o is Component c ? (c != null ? c.gameObject : null) : o as GameObject;
        }
        return GetGameObjectVar(v);
    }

    // A [variable]'s value, a "quoted" text without its quotes, else the text itself.
    static string Value(string tok)
    {
        if (tok == null) return null;
        tok = tok.Trim();
        if (tok.Length > 1 && tok[0] == '"' && tok[tok.Length - 1] == '"') tok = tok.Substring(1, tok.Length - 2);
        if (tok.StartsWith("[") && tok.EndsWith("]"))
            return vars.TryGetValue(Key(tok), out var v) ? v?.ToString() : "0";
        return tok;
    }

    static float Num(string s, float def) =>
        s != null && float.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : def;

    // Integers and [variables] joined by + and -.
    static int Eval(string expr)
    {
        int sum = 0;
        foreach (Match t in Regex.Matches(expr, @"([+-]?)\s*(\[[^\]]+\]|\d+)"))
        {
            int v = t.Groups[2].Value.StartsWith("[") ? GetIntVar(t.Groups[2].Value) : int.Parse(t.Groups[2].Value);
            sum += t.Groups[1].Value == "-" ? -v : v;
        }
        return sum;
    }

    // `<a> <op> <b>` with == != > < >= <= (numbers when both sides are, else text), or one value (true unless 0 or empty).
    static bool Condition(string text)
    {
        var m = Regex.Match(text.Trim(), @"^(.+?)\s*(==|!=|>=|<=|>|<|=)\s*(.+)$");
        if (!m.Success)
        {
            string v = Value(text);
            return !string.IsNullOrEmpty(v) && v != "0";
        }
        string a = Value(m.Groups[1].Value), b = Value(m.Groups[3].Value), op = m.Groups[2].Value;
        bool numeric = float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                   & float.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out float y);
        int cmp = numeric ? x.CompareTo(y) : string.CompareOrdinal(a, b);
        switch (op)
        {
            case "!=": return cmp != 0;
            case ">": return numeric && cmp > 0;
            case "<": return numeric && cmp < 0;
            case ">=": return numeric && cmp >= 0;
            case "<=": return numeric && cmp <= 0;
            default: return cmp == 0;
        }
    }
}
