using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace UnityEngine.SceneManagement
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public static class SceneManager
    {
        public static Scene GetActiveScene() => throw null;
        public static void LoadScene(int sceneBuildIndex) { }
    }
}
