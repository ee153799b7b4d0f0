using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace UnityEngine.SceneManagement
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public struct Scene
    {
        public int buildIndex { get; set; }
    }
}
