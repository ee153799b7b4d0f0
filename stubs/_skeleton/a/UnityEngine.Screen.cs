using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class Screen
    {
        public static int height { get; set; }
        public static int sleepTimeout { get; set; }
        public static int width { get; set; }
    }
}
