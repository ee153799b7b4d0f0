// Stand-in for the TouchKit gesture library: only the global on/off switch of gesture recognition.
using UnityEngine;

public static class TouchKit
{
    // Read by the input stand-ins: gestures are recognised only while this is true.
    public static bool gestureRecognizersEnabled { get; private set; } = true;

    static TouchKit() { EngineHost.Resetting += () => gestureRecognizersEnabled = true; }

    public static void enabledGestureRecognizers(bool enabled) => gestureRecognizersEnabled = enabled;
}
