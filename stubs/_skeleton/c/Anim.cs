using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public static class Anim
{
    public static AnimBasic PlayWithSound(GameObject obj, string clipName) => throw null;
    public static AnimBasic PlayWithSound(GameObject obj, string clipName, float speed) => throw null;
}
