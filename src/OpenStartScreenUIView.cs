/*
 * Ignores touches whenever the base view would, and also while the start screen locks touch or
 * scroll dragging disables touch.
 */
using System;
using AdminScripts;
using DG.Tweening;
using M4u;

using UnityEngine;
using UnityEngine.UI;

using FullInspector;

public class OpenStartScreenUIView : OpenUIView
{
    [InspectorCategory("Action")]
    public bool listenToLockTouch = true;

    protected override bool DoBreakTouch()
    {
        return base.DoBreakTouch() || StartScreenController.lockTouch || ReactToScrollDrag.NoTouch;
    }
}
