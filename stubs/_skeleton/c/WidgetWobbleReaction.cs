using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public class WidgetWobbleReaction : MonoBehaviour
{
    public Vector2 ExtraScale;
    public bool Locked;
    public void TriggerReaction() { }
}
