using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
namespace Beldero.Utils
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class ColorExt
    {
        public static bool SameAs(Color32 a, ref Color32 b) => throw null;
    }
}
