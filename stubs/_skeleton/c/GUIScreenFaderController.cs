using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public class GUIScreenFaderController : GlobalSingletonBehaviour<GUIScreenFaderController>
{
    public void FadeIn() { }
    public void FadeInImmediately() { }
    public void FadeOut() { }
}
