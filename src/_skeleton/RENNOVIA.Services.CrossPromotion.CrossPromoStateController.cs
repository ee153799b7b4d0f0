using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
namespace RENNOVIA.Services.CrossPromotion
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class CrossPromoStateController
    {
        public static void Log(params object[] args) { }
        public static void LogError(params object[] args) { }
    }
}
