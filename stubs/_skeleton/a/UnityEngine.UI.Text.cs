using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace UnityEngine.UI
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }
}
