using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public class AnchorWidget : MonoBehaviour
{
    public AnchorType anchor;
    public bool applyScaleCoef;
    public Dictionary<CyreDorAspectRatio, Vector3> offset;
    public Dictionary<MageAppAspectRatio, Vector3> scaleCoef;
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public enum AnchorType
    {
        BottomLeft, BottomMidle, BottomRight, LeftMidle, RightMidle, TopLeft, TopRight
    }
}
