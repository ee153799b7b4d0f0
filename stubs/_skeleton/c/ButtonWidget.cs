using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public class ButtonWidget : MonoBehaviour
{
    protected virtual void DoAwake() { }
    protected virtual bool DoBreakTouch() => throw null;
    protected virtual void DoDestroy() { }
    protected virtual void DoTouch() { }
    public void OpenUriWithAudit(string uri) { }
    public void Touch() { }
    public WidgetSettings widgetSettings;
}
