using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public class AppState : GlobalSingletonBehaviour<AppState>
{
    public MageAppAspectRatio aspect;
    public MageAppUILang currentLang;
    public string currentLangStr;
    public MageAppUILang defaultLang;
    public bool isShowParentalGate;
    public bool isShowUIView;
    public bool lockWidgets;
    public ParentalGateService parentalGateSvc;
    public MageAppUIViewMode uiViewMode;
}
