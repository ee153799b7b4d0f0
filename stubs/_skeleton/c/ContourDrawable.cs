using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public class ContourDrawable : MonoBehaviour
{
    public void AutoWin() { }
    public Color32 AverageColor;
    public void ForceLoadUserPainting() { }
    public bool IsLiving;
    public bool UserPaintingExists;
    public DerivInfo deriv_info;
}
