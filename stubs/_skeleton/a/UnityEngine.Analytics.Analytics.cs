using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace UnityEngine.Analytics
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) { }
        public static void SetUserId(string userId) { }
    }
}
