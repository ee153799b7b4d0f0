using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public struct LayerMask
    {
        public static int NameToLayer(string layerName) => throw null;
    }
}
