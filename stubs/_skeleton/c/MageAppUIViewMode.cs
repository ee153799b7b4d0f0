using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
[Flags] public enum MageAppUIViewMode
{
    BuyFullVersionView = 4, DummyView = 1, InAppView = 2, None = 0, ReviewView = 8, SceneObjectView = 16
}
