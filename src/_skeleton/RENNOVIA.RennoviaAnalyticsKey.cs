using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
namespace RENNOVIA
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public class RennoviaAnalyticsKey
    {
        public RennoviaAnalyticsKey(string a, string b) { }
        public RennoviaAnalyticsKey MarkAsExperimental() => throw null;
        public RennoviaAnalyticsKey SetStore() => throw null;
    }
}
