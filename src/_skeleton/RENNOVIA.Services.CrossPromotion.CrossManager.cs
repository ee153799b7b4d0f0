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
    public class CrossManager
    {
        public void ChangedLanguage() { }
        public List<PromoIconCopy> GetIconCopiesForCurrentLanguage() => throw null;
        public static CrossManager instance;
    }
}
