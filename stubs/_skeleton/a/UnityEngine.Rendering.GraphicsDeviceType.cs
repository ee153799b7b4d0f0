using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace UnityEngine.Rendering
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public enum GraphicsDeviceType
    {
        
    }
}
