// Stand-in for the studio's colouring engine: ContourDrawable (a zone painted with colours over shares of its area), its DerivInfo, ContourAnalyzisSettings, DrawableHintAnimator.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class ContourAnalyzisSettings : MonoBehaviourSingleton<ContourAnalyzisSettings>
{
    public Color32 MarkerColor = new Color32(255, 255, 255, 0);
    public bool MarkerIsEraser;
    public float RequiredCompleteness = 0.9f;   // painted share at which the drawing stage moves on
    public float ZoneFadeDuration = 0.5f;       // transition after each stage step
    public float ZoneFadeDurationArrow = 0.3f;
    public float DelayBeforeAccept = 0.5f;      // from reaching RequiredCompleteness to the step
}

// The hint's animation: the renderers of its active children are shown for ShowTime, then hidden for HideTime, in turn.
public class DrawableHintAnimator : MonoBehaviour
{
    public float ShowTime = 1.5f, HideTime = 0.5f;
    float _start;

    void OnEnable() => _start = Time.time;

    void Update()
    {
        bool shown = (Time.time - _start) % (ShowTime + HideTime) < ShowTime;
        foreach (var r in GetComponentsInChildren<MeshRenderer>())
            if (r.gameObject != gameObject) r.enabled = shown;
    }
}

// SrcPath: where the drawable's painting is saved, under persistentDataPath/SavedTextures/.
// Unset, it is "<parent name>/<object name>" (without "(Clone)").
[Serializable]
public class DerivInfo
{
    [SerializeField] string _src;
    [SerializeField] internal ContourDrawable owner;

    public string SrcPath
    {
        get => _src ?? (owner != null ? owner.DefaultSrcPath() : null);
        set => _src = value;
    }
}

public class ContourDrawable : MonoBehaviour
{
    [Serializable]
    struct Layer { public Color32 color; public float share; }

    public DerivInfo deriv_info = new DerivInfo();
    public Color32 AverageColor = new Color32(255, 255, 255, 0);
    public bool IsLiving;               // part of the running drawing stage
    public bool UserPaintingExists;     // a saved painting was found by the last load
    [SerializeField] List<Layer> _layers = new List<Layer>();

    public ContourDrawable() { deriv_info.owner = this; }

    // Painted share of the area, 0..1.
    internal float Completeness => _layers.Sum(l => l.share);

    internal string DefaultSrcPath()
    {
        string Clean(string n) => n.Replace("(Clone)", "").Trim();
        var p = transform.parent;
        return (p != null ? Clean(p.name) : "Drawables") + "/" + Clean(name);
    }

    string FilePath => Path.Combine(Application.persistentDataPath, "SavedTextures", Own().SrcPath, "painting.txt");

    DerivInfo Own()
    {
        if (deriv_info == null) deriv_info = new DerivInfo();
        deriv_info.owner = this;
        return deriv_info;
    }

    void Start() => Load();

    // Host (player's finger): paints `share` of the area with the colour, over what is there;
    // with the marker set to eraser it erases that share instead.
    public void Paint(Color32 color, float share)
    {
        if (!enabled) return;
        share = Mathf.Clamp01(share);
        var cas = MonoBehaviourSingleton<ContourAnalyzisSettings>.Instance;
        for (int i = 0; i < _layers.Count; i++) _layers[i] = new Layer { color = _layers[i].color, share = _layers[i].share * (1f - share) };
        _layers.RemoveAll(l => l.share < 0.0001f);
        if (cas == null || !cas.MarkerIsEraser)
        {
            int at = _layers.FindIndex(l => Beldero.Utils.ColorExt.SameAs(l.color, ref color));
            if (at >= 0) _layers[at] = new Layer { color = color, share = _layers[at].share + share };
            else _layers.Add(new Layer { color = color, share = share });
        }
        Changed();
    }

    // Host: paints with the current marker colour (or erases with the eraser).
    public void Paint(float share)
    {
        var cas = MonoBehaviourSingleton<ContourAnalyzisSettings>.Instance;
        Paint(cas != null ? cas.MarkerColor : AverageColor, share);
    }

    // Fills the whole area with the current marker colour.
    public void AutoWin()
    {
        var cas = MonoBehaviourSingleton<ContourAnalyzisSettings>.Instance;
        _layers.Clear();
        _layers.Add(new Layer { color = cas != null ? cas.MarkerColor : AverageColor, share = 1f });
        Changed();
    }

    public void ForceLoadUserPainting() => Load();

    void Changed()
    {
        if (IsLiving && ScenarioStages.Stage_Draw.running) ScenarioStages.Stage_Draw.Pencil(1f);
        UpdateAverage();
        Save();
    }

    void UpdateAverage()
    {
        float t = Completeness;
        if (t <= 0f)
        {
            AverageColor = new Color32(255, 255, 255, 0);
            return;
        }
        byte Avg(Func<Color32, byte> c) => (byte)Mathf.Clamp(Mathf.RoundToInt(_layers.Sum(l => c(l.color) * l.share) / t), 0, 255);
        AverageColor = new Color32(Avg(c => c.r), Avg(c => c.g), Avg(c => c.b), Avg(c => c.a));
    }

    // One "r g b a share" line per colour; no paint, no file.
    void Save()
    {
        string file = FilePath;
        if (_layers.Count == 0)
        {
            if (File.Exists(file)) File.Delete(file);
            return;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllLines(file, _layers.Select(l => string.Join(" ", l.color.r, l.color.g, l.color.b, l.color.a,
            l.share.ToString("R", CultureInfo.InvariantCulture))));
    }

    void Load()
    {
        string file = FilePath;
        UserPaintingExists = File.Exists(file);
        if (!UserPaintingExists) return;
        _layers.Clear();
        foreach (var line in File.ReadAllLines(file))
        {
            var p = line.Split(' ');
            if (p.Length < 5) continue;
            _layers.Add(new Layer
            {
                color = new Color32(byte.Parse(p[0]), byte.Parse(p[1]), byte.Parse(p[2]), byte.Parse(p[3])),
                share = float.Parse(p[4], CultureInfo.InvariantCulture)
            });
        }
        UpdateAverage();
    }
}
