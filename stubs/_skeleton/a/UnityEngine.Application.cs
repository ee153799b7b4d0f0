using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class Application
    {
        public static void Quit() { }
        public static NetworkReachability internetReachability { get; set; }
        public static string persistentDataPath { get; set; }
    }
}
