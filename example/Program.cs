// The start: loads a scene of the game (Scenes), drives the engine's frame loop with the steps a player or the
// device would do, and prints after each step what happened. Only the host's part; no game logic.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

static class Program
{
    static readonly List<string> _messages = new List<string>();
    static readonly List<string> _loads = new List<string>();
    static Dictionary<string, string> _state = new Dictionary<string, string>(), _prefs = new Dictionary<string, string>();
    static int _analytics, _exceptions;

    static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var output = new Collapse(Console.Out);
        Console.SetOut(output);
        var list = args.ToList();
        if (list.Remove("--fresh") && Directory.Exists(Application.persistentDataPath))
            Directory.Delete(Application.persistentDataPath, true);
        int sc = list.FindIndex(a => a.StartsWith("--screen="));
        if (sc >= 0)
        {
            var wh = list[sc].Substring(9).Split('x');
            EngineHost.SetScreenSize(int.Parse(wh[0]), int.Parse(wh[1]));
            list.RemoveAt(sc);
        }
        int promo = list.FindIndex(a => a.StartsWith("--promo="));
        if (promo >= 0)
        {
            Scenes.PromoConfig(list[promo].Substring(8));
            list.RemoveAt(promo);
        }
        if (list.Count == 0 || !Scenes.Index.TryGetValue(list[0], out int index))
        {
            Console.WriteLine("usage: dotnet run --project example -- [--fresh] [--screen=WxH] [--promo=PLACES] main|animations|animations-new|sounds [steps...]\n" +
                "steps: frames:N wait:S tap-letter:I tap:<widget> tap-obj:<name> drag:DY paint[:r,g,b|:share] escape pause resume\n" +
                "       lang:<code> gate:pass|fail|close iap-close install:<app id> net:on|off screen:WxH button:<Method> choose:pers|letter");
            return 1;
        }
        Console.WriteLine("data folder: " + Application.persistentDataPath);
        Scenes.RegisterAll(name => _loads.Add(name));
        Watch();
        _prefs = ReadPrefs();
        Step("load " + list[0], () => { SceneManager.LoadScene(index); EngineHost.Run(1f); });
        foreach (var step in list.Skip(1))
        {
            if (EngineHost.quit) break;
            Step(step, () => Do(step));
        }
        Console.WriteLine("== end: " + (EngineHost.quit ? "application quit" : "app closed") + $" at t={Time.time:0.00}s, {EngineHost.exceptions.Count} exception(s)");
        PlayerPrefs.Save();   // as the player does on closing the app
        Diff("prefs written", ref _prefs, ReadPrefs());
        output.EndRun();
        return 0;
    }

    static void Step(string title, Action act)
    {
        Console.WriteLine($"== {title}  (t={Time.time:0.00}s)");
        try { act(); }
        catch (Exception e) { Console.WriteLine("Exception (in the step): " + (e.InnerException ?? e)); }
        Report();
    }

    // One step: what the player's finger or the device does, then a tenth of a second of frames (no finger is faster).
    static void Do(string step)
    {
        int c = step.IndexOf(':');
        string verb = c < 0 ? step : step.Substring(0, c), arg = c < 0 ? "" : step.Substring(c + 1);
        var app = GlobalSingletonBehaviour<AppState>.instance;
        switch (verb)
        {
            case "frames": for (int i = int.Parse(arg); i > 0 && !EngineHost.quit; i--) EngineHost.Frame(); return;
            case "wait": EngineHost.Run(float.Parse(arg)); return;
            case "tap-letter": Tell(TapLetter(int.Parse(arg)), "letter " + arg); break;
            case "tap": Tell(MouseEmulator.Tap(Find<SpriteGUIWidget>(w => w.name.Contains(arg))), "widget " + arg); break;
            case "tap-obj": Tell(MouseEmulator.TapCollider(FindObj(arg)), "object " + arg); break;
            case "drag": Drag(float.Parse(arg)); break;
            case "paint": Paint(arg); break;
            case "escape": EngineHost.PressKey(KeyCode.Escape); break;
            case "pause": EngineHost.Pause(true); break;
            case "resume": EngineHost.Pause(false); break;
            case "lang": app.SwitchLang((MageAppUILang)Enum.Parse(typeof(MageAppUILang), arg)); break;
            case "gate":
                if (arg == "close") app.parentalGateSvc.CloseGate(); else app.parentalGateSvc.AnswerGate(arg == "pass");
                break;
            case "iap-close": IAPUILockButton.ClosePurchaseView(); break;
            case "install": SysUtilsProxy.installedApps.Add(arg); break;
            case "net": EngineHost.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
            case "screen":
                var wh = arg.Split('x');
                EngineHost.SetScreenSize(int.Parse(wh[0]), int.Parse(wh[1]));
                break;
            case "button": Button(arg); break;
            case "choose": Choose(arg); break;
            default: Console.WriteLine("unknown step " + step); return;
        }
        EngineHost.Run(0.1f);
    }

    static void Tell(bool done, string what) => Console.WriteLine(done ? "tapped " + what : "tap on " + what + " did not hit");

    // The grid item of that letter (a lock in front of it takes the tap).
    static bool TapLetter(int letter) => MouseEmulator.TapCollider(Find<TouchOnLetter>(t => t.letterIndex == letter)?.gameObject);

    // A finger drag on the grid.
    static void Drag(float dy)
    {
        var view = Find<ScrollRectMT>(s => true);
        if (view == null || !view.BeginDrag()) { Console.WriteLine("drag refused"); return; }
        for (int i = 0; i < 5; i++)
        {
            view.Drag(new Vector2(0f, dy / 5f));
            EngineHost.Frame();
        }
        view.EndDrag();
    }

    // The finger colours the drawable the drawing stage shows now.
    static void Paint(string arg)
    {
        var d = ScenarioStages.Stage_Draw.Current;
        if (d == null) { Console.WriteLine("nothing to paint"); return; }
        var p = arg.Split(',');
        if (p.Length >= 3) d.Paint(new Color32(byte.Parse(p[0]), byte.Parse(p[1]), byte.Parse(p[2]), 255), 1f);
        else d.Paint(arg == "" ? 1f : float.Parse(arg));
        Console.WriteLine($"painted {Path(d.transform)}: average {d.AverageColor}");
    }

    // A preview scene's UI button: its click calls that public method of the scene's controller.
    static void Button(string method)
    {
        foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b is AnimationSceneController || b is AnimationSceneController_new || b is SoundsSceneController))
        {
            var m = mb.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (m == null) continue;
            m.Invoke(mb, null);
            Console.WriteLine("clicked " + mb.GetType().Name + "." + method);
            return;
        }
        Console.WriteLine("no button calls " + method);
    }

    // A tap on one of the mode menu's buttons: its scenario reads the choice from [modeChoice].
    static void Choose(string mode)
    {
        if (Find<ScenarioPlayer>(p => p.name == "ChooseMode") == null) { Console.WriteLine("no mode menu is shown"); return; }
        ScenarioPlayer.SetIntVar("[modeChoice]", mode == "pers" ? 1 : 2);
        Console.WriteLine("chose " + mode);
    }

    static T Find<T>(Func<T, bool> pick) where T : Component => Object.FindObjectsOfType<T>().FirstOrDefault(pick);

    static GameObject FindObj(string name) =>
        GameObject.Find(name) ?? Object.FindObjectsOfType<Collider>().Select(c => c.gameObject).FirstOrDefault(g => g.name.Contains(name));

    // ---------------------------------------------------------------- what happened
    static void Watch() => Messenger.broadcasting += (name, args) => _messages.Add(string.Join(" ", args.Prepend(name)));

    static void Report()
    {
        if (_messages.Count > 0) Console.WriteLine("  messages: " + string.Join(", ", _messages));
        if (_loads.Count > 0) Console.WriteLine("  scenes loaded: " + string.Join(", ", _loads));
        int an = UnityEngine.Analytics.Analytics.events.Count;
        if (an > _analytics) Console.WriteLine($"  analytics: {an - _analytics} event(s) (logged above)");
        int ex = EngineHost.exceptions.Count;
        if (ex > _exceptions) Console.WriteLine($"  exceptions: {string.Join(" | ", EngineHost.exceptions.Skip(_exceptions).Select(e => e.GetType().Name + ": " + e.Message))}");
        _messages.Clear();
        _loads.Clear();
        _analytics = an;
        _exceptions = ex;
        Diff("prefs written", ref _prefs, ReadPrefs());
        Diff("state", ref _state, State());
    }

    static void Diff(string title, ref Dictionary<string, string> old, Dictionary<string, string> now)
    {
        var o = old;
        var changed = now.Where(p => !o.TryGetValue(p.Key, out var v) || v != p.Value).Select(p => $"{p.Key}={p.Value}")
            .Concat(o.Keys.Where(k => !now.ContainsKey(k)).Select(k => k + " (gone)")).ToList();
        if (changed.Count > 0) Console.WriteLine($"  {title}:\n    " + string.Join("\n    ", changed));
        old = now;
    }

    static Dictionary<string, string> ReadPrefs()
    {
        var d = new Dictionary<string, string>();
        foreach (var f in new[] { "PlayerPrefs.json", "mg-local-prefs.json" })
        {
            var path = System.IO.Path.Combine(Application.persistentDataPath, f);
            if (!File.Exists(path)) continue;
            try
            {
                using var doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(path));
                foreach (var p in doc.RootElement.EnumerateObject()) d[p.Name] = p.Value.ToString();
            }
            catch (Exception) { d[f] = "(unreadable)"; }
        }
        return d;
    }

    static Dictionary<string, string> State()
    {
        var s = new Dictionary<string, string>();
        var app = GlobalSingletonBehaviour<AppState>.instance;
        s["scene"] = SceneManager.GetActiveScene().buildIndex.ToString();
        s["screen"] = $"{Screen.width}x{Screen.height}";
        s["language"] = app.currentLangStr;
        var cam = Camera.main;
        if (cam != null) s["main camera"] = $"size {cam.orthographicSize:0.#} at {cam.transform.position}";
        s["views"] = app.uiViewMode + (app.isShowParentalGate ? " +parental gate" : "");
        var sw = Find<GameScreensSwitcher>(x => true);
        if (sw != null)
        {
            s["shown"] = sw.startScreenObj.activeInHierarchy ? "start screen" : sw.drawScreenObj.activeInHierarchy ? "game screen" : "none";
            s["current letter"] = GameProgress.GetCurrentLetterIndex() + " (" + Alphabets.GetLetterName(GameProgress.GetCurrentLetterIndex()) + ")";
            var done = Enumerable.Range(1, AlphabetsData.AlphabetLength).Where(GameProgress.GetLetterProgress).ToList();
            s["letters done"] = done.Count == 0 ? "none" : string.Join(" ", done);
            if (sw.startScreenObj.activeInHierarchy) Grid(s, sw.startScreenObj);
            if (sw.drawScreenObj.activeInHierarchy) Game(s, sw.drawScreenObj.GetComponent<GameController>());
        }
        foreach (var t in Object.FindObjectsOfType<UnityEngine.UI.Text>()) s["text " + t.name] = t.text?.Replace("\n", "\\n");
        if (GameObject.Find("ButtonPlay") != null || GameObject.Find("ButtonOn") != null) s["preview"] = GameObject.Find("ButtonOn") != null ? "playing" : "idle";
        var anims = Object.FindObjectsOfType<Animation>().Where(a => a.isPlaying).Select(a => a.name + (a.clip != null && a[a.clip.name]?.speed == 0f ? "(paused)" : "")).ToList();
        s["animating"] = anims.Count == 0 ? "nothing" : string.Join(" ", anims.Take(6)) + (anims.Count > 6 ? $" (+{anims.Count - 6})" : "");
        var scen = Object.FindObjectsOfType<ScenarioPlayer>().Select(p => p.name).ToList();
        s["scenarios running"] = scen.Count == 0 ? "none" : string.Join(" ", scen);
        var audio = Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.clip != null).Select(a => a.clip.name).ToList();
        s["playing"] = audio.Count == 0 ? "nothing" : string.Join(" ", audio);
        return s;
    }

    static void Grid(Dictionary<string, string> s, GameObject start)
    {
        var items = start.GetComponentsInChildren<TouchOnLetter>().Where(t => t.name != "AlphabetItem").ToList();
        var ssc = start.GetComponent<StartScreenController>();
        int lines = ssc.scrollViewCtrl.content.Cast<Transform>().Count(t => int.TryParse(t.name, out _));
        s["grid"] = $"{items.Count} letters in {lines} lines, locked: " +
            string.Join(" ", items.Where(t => t.GetComponentInChildren<IAPUILetterLinkedLock>() != null).Select(t => t.letterIndex));
        var dots = ssc.upBtn.transform.parent.GetComponentsInChildren<LetterBlockNavigationBtn>(true);
        s["blocks"] = !ssc.upBtn.transform.parent.gameObject.activeSelf ? "navigation hidden" : $"{dots.Length}, on: " + string.Join(" ", dots.Where(d => d.transform.Find("on")?.gameObject.activeSelf == true).Select(d => d.name)) +
            $"; up {(ssc.upBtn.activeSelf ? "shown" : "hidden")}, down {(ssc.downBtn.activeSelf ? "shown" : "hidden")}";
        s["grid y"] = ssc.scrollViewCtrl.content.anchoredPosition.y.ToString("0");
        s["start screen locked"] = StartScreenController.lockTouch.ToString();
    }

    static void Game(Dictionary<string, string> s, GameController gc)
    {
        s["letter on screen"] = string.Join(" ", new[] { gc.letterPlainPTr, gc.letterContourPTr }.Where(t => t.childCount > 0)
            .Select(t => t.name + ":" + t.GetChild(0).name + (t.GetChild(0).gameObject.activeSelf ? "" : "(hidden)")));
        s["character"] = string.Join(" ", gc.persContainerTr.Cast<Transform>().Select(t => t.name));
        var cas = MonoBehaviourSingleton<ContourAnalyzisSettings>.Instance;
        if (cas != null) s["marker"] = cas.MarkerIsEraser ? "eraser" : cas.MarkerColor.ToString();
        var living = Object.FindObjectsOfType<ContourDrawable>().Where(d => d.IsLiving).ToList();
        s["colouring"] = living.Count == 0 ? "no" : string.Join(" ", living.Select(d => d.name + (d.AverageColor.a == 0 ? "(blank)" : "(painted)")));
        var shown = gc.GetComponentsInChildren<SpriteGUIWidget>().Where(w => w.CollisionMode != SpriteGUIWidget.CollisionModes.None).Select(w => w.name.Substring(w.name.IndexOf(':') + 1));
        s["widgets"] = string.Join(" ", shown);
    }

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
}

// Console output with runs of the game's log lines that differ only in numbers shown once, with a count.
sealed class Collapse : TextWriter
{
    readonly TextWriter _out;
    readonly System.Text.StringBuilder _line = new System.Text.StringBuilder();
    string _key;
    int _more;

    public Collapse(TextWriter output) { _out = output; }
    public override System.Text.Encoding Encoding => _out.Encoding;

    public override void Write(char c)
    {
        if (c == '\n') { Line(_line.ToString()); _line.Clear(); }
        else if (c != '\r') _line.Append(c);
    }

    void Line(string s)
    {
        int eq = s.IndexOf(" = ");
        string key = s.StartsWith("  ") || s.StartsWith("==") ? null : eq > 0 ? s.Substring(0, eq) : System.Text.RegularExpressions.Regex.Replace(s, "[-0-9.,:]+", "#");
        if (key != null && key == _key) { _more++; return; }
        EndRun();
        _key = key;
        _out.WriteLine(s);
    }

    public void EndRun()
    {
        if (_more > 0) _out.WriteLine($"  ({_more} more such line(s))");
        _more = 0;
        _out.Flush();
    }
}
