// Stand-in for the studio's sprite GUI and touch input: SpriteGUIWidget, SpriteGUIController, MouseEmulator (the host's simulated taps), widget reactions, InputMT, RestrictedCameraAnimator.
using System;
using UnityEngine;

public class SpriteGUIWidget : MonoBehaviour
{
    public enum CollisionModes { None, Box }

    public CollisionModes CollisionMode = CollisionModes.Box;   // None: taps do not hit it
    public Vector2 AlignmentOffset;                             // shift from where the widget was placed
    Vector2 _applied;

    void LateUpdate()
    {
        if (AlignmentOffset == _applied) return;
        transform.localPosition += (Vector3)(AlignmentOffset - _applied);
        _applied = AlignmentOffset;
    }
}

public class SpriteGUIController : MonoBehaviourSingleton<SpriteGUIController>
{
    public SpriteGUIWidget WidgetUnderMouse;
}

// The host's taps: a widget tap makes it SpriteGUIController.WidgetUnderMouse with button 0 down
// during the next frame only; a collider tap lands at the centre of the object's collider and sends
// OnMouseDownMT to what a raycast from the camera hits there first.
[MonoBehaviourSingleton(true, false, false)]
public class MouseEmulator : MonoBehaviourSingleton<MouseEmulator>
{
    static int _downFrame = -1;

    static MouseEmulator() { EngineHost.Resetting += () => _downFrame = -1; }

    public bool GetButtonDown(int button) => button == 0 && Time.frameCount == _downFrame;

    // Host: false (ignored) when the widget cannot be hit.
    public static bool Tap(SpriteGUIWidget widget)
    {
        if (widget == null || widget.CollisionMode == SpriteGUIWidget.CollisionModes.None || !widget.gameObject.activeInHierarchy)
            return false;
        var gui = MonoBehaviourSingleton<SpriteGUIController>.Instance;
        if (gui != null) gui.WidgetUnderMouse = widget;
        _downFrame = Time.frameCount + 1;
        var wobble = widget.GetComponent<WidgetWobbleReaction>();
        if (wobble != null) wobble.TriggerReaction();
        var swirl = widget.GetComponent<WidgetSwirlReaction>();
        if (swirl != null) swirl.TriggerReaction();
        return true;
    }

    // Host: false when the object is inactive or has no enabled collider. The tap goes to the front-most
    // (smallest z) active, enabled collider whose box holds that point in x/y: a covered object's cover.
    public static bool TapCollider(GameObject obj)
    {
        var col = obj != null ? obj.GetComponent<Collider>() : null;
        if (col == null || !col.enabled || !obj.activeInHierarchy) return false;
        Vector3 p = col.bounds.center;
        foreach (var c in UnityEngine.Object.FindObjectsOfType<Collider>())
        {
            Bounds b = c.bounds;
            if (c.enabled && b.min.x <= p.x && p.x <= b.max.x && b.min.y <= p.y && p.y <= b.max.y && b.min.z < col.bounds.min.z) col = c;
        }
        col.gameObject.SendMessage("OnMouseDownMT");
        return true;
    }
}

// A short scale wobble on TriggerReaction (not while Locked); the scale is the one the widget
// started with times ExtraScale.
public class WidgetWobbleReaction : MonoBehaviour
{
    public bool Locked;
    public Vector2 ExtraScale = Vector2.one;
    public float Duration = 0.4f, Amplitude = 0.15f;
    Vector3 _baseScale;
    bool _hasBase;
    float _start = -1f;

    public void TriggerReaction()
    {
        if (!Locked) _start = Time.time;
    }

    void LateUpdate()
    {
        if (!_hasBase) { _baseScale = transform.localScale; _hasBase = true; }
        float w = 1f;
        if (_start >= 0f)
        {
            float t = (Time.time - _start) / Duration;
            if (t >= 1f) _start = -1f;
            else w = 1f + Amplitude * (float)Math.Sin(t * Math.PI * 4) * (1f - t);
        }
        transform.localScale = new Vector3(_baseScale.x * ExtraScale.x * w, _baseScale.y * ExtraScale.y * w, _baseScale.z);
    }
}

// TriggerReaction starts a reaction of Duration seconds: IsReacting while it runs, ReactionEnded
// for one frame when it ends.
public class WidgetSwirlReaction : MonoBehaviour
{
    public bool IsReacting;
    public bool ReactionEnded;
    public float Duration = 1f;
    float _end;

    public void TriggerReaction()
    {
        IsReacting = true;
        _end = Time.time + Duration;
    }

    void Update()
    {
        ReactionEnded = false;
        if (IsReacting && Time.time >= _end)
        {
            IsReacting = false;
            ReactionEnded = true;
        }
    }
}

public static class InputMT
{
    public enum SwitchingCondition { Always }

    // When input switches between mouse and touches; kept for the input code, read by nobody here.
    public static SwitchingCondition switchingCondition;
}

public class RestrictedCameraAnimator : MonoBehaviour { }
