// Stand-in for the studio's scenario engine: its stage registry and the drawing stage (StageDraw) over ContourDrawables.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ScenarioStages
{
    // Raised when the drawing stage steps on by itself (the current drawable was painted to
    // RequiredCompleteness), not by PrevSequence/NextSequence from the arrows.
    public static event Action GuiReactionTriggerNext;
    public static StageDraw Stage_Draw = new StageDraw();

    static ScenarioStages()
    {
        EngineHost.Resetting += () => { Stage_Draw = new StageDraw(); GuiReactionTriggerNext = null; };
    }

    internal static void RaiseNext() => GuiReactionTriggerNext?.Invoke();
}

// The drawing stage of a `draw` scenario line: its sequences are the drawables in order, one current
// at a time; after each step a transition of ContourAnalyzisSettings.ZoneFadeDuration seconds runs.
public class StageDraw
{
    public bool trigger_random_color;

    List<ContourDrawable> _seq = new List<ContourDrawable>();
    int _index;
    float _transitionEnd, _acceptAt = -1f, _shareAtEnter;
    internal ScenarioPlayer owner;
    internal bool running;

    static ContourAnalyzisSettings Settings => MonoBehaviourSingleton<ContourAnalyzisSettings>.Instance;

    public ContourDrawable Current => running ? _seq[_index] : null;
    public bool IsTransitionaryState => running && Time.time < _transitionEnd;
    public bool PrevIsPossible => running && _index > 0;
    // Moving on needs some paint on the current drawable.
    public bool NextIsPossible => running && Current != null && Current.Completeness > 0f;

    internal void Begin(IEnumerable<ContourDrawable> drawables, ScenarioPlayer by)
    {
        End();
        _seq = drawables.ToList();
        owner = by;
        running = _seq.Count > 0;
        foreach (var d in _seq) d.IsLiving = true;
        if (!running) return;
        Pencil(0f);
        Enter(0);
    }

    // The stage's pencil sound: started muted with the stage, played at full volume on each paint
    // of a living drawable. Its clip is the resource "Sounds/pencil_2s-40", else a blank 2 s clip.
    internal const string PencilSound = "pencil_2s-40";
    AudioClip _pencil;

    internal void Pencil(float volume)
    {
        if (_pencil == null) _pencil = Resources.Load<AudioClip>("Sounds/" + PencilSound);
        if (_pencil == null) _pencil = AudioClip.Create(PencilSound, 2f);
        AudioController.Play(PencilSound, _pencil, volume, false, "SFX");
    }

    void Enter(int i)
    {
        _index = i;
        var cas = Settings;
        _transitionEnd = Time.time + (cas != null ? cas.ZoneFadeDuration : 0f);
        _acceptAt = -1f;
        _shareAtEnter = Current != null ? Current.Completeness : 0f;
        trigger_random_color = true;
    }

    public void PrevSequence()
    {
        if (PrevIsPossible) Enter(_index - 1);
    }

    // Next on the last drawable ends the stage.
    public void NextSequence()
    {
        if (!running) return;
        if (_index + 1 >= _seq.Count) End();
        else Enter(_index + 1);
    }

    // Called each frame by the scenario waiting on its draw line; false once the stage has ended.
    // The stage moves on by itself DelayBeforeAccept seconds after the current drawable, painted
    // during this visit, reaches RequiredCompleteness.
    internal bool Tick()
    {
        if (!running) return false;
        var d = Current;
        var cas = Settings;
        float required = cas != null ? cas.RequiredCompleteness : 1f;
        if (d == null || (!IsTransitionaryState && d.Completeness >= required && d.Completeness > _shareAtEnter))
        {
            if (_acceptAt < 0f) _acceptAt = Time.time + (cas != null ? cas.DelayBeforeAccept : 0f);
            if (Time.time >= _acceptAt)
            {
                NextSequence();
                ScenarioStages.RaiseNext();
            }
        }
        else _acceptAt = -1f;
        return running;
    }

    internal void End()
    {
        foreach (var d in _seq) if (d != null) d.IsLiving = false;
        _seq.Clear();
        running = false;
        owner = null;
    }
}
