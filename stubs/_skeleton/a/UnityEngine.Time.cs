using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class Time
    {
        public static float deltaTime { get; set; }
        public static float maximumDeltaTime { get; set; }
        public static float realtimeSinceStartup { get; set; }
        public static int renderedFrameCount { get; set; }
        public static float time { get; set; }
        public static float timeSinceLevelLoad { get; set; }
    }
}
