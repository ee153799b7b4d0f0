using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => throw null;
        public static void ResetInputAxes() { }
    }
}
