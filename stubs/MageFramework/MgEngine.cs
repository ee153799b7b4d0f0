// Stand-in for the studio's app framework: its two hooks into the engine stand-in (static state reset, kept objects).
using System;
using UnityEngine;

internal static class MgEngine
{
    // Runs clear when the host resets the engine (EngineHost.Reset), so tests start fresh.
    internal static void OnReset(Action clear) { }

    // Keeps a root object across scene loads.
    internal static void Keep(GameObject go) { }
}
