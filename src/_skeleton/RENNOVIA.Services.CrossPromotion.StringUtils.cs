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
    public static class StringUtils
    {
        public static int GetBundleRevisionFromBundleCode(string code) => throw null;
    }
}
