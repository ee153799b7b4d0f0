using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public class BackgroundAnimationCtrl : MonoBehaviour
{
    public void AddItem(GameObject o, Transform lt, Transform rb) { }
    public void AddItem(RENNOVIA.Services.CrossPromotion.PromoAnimationController o, Transform lt, Transform rb) { }
    public void Init(Vector2 itemSize) { }
    public void Run() { }
    public void UpdateVisibleItems() { }
}
