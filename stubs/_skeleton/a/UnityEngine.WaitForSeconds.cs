using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace UnityEngine
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public sealed class WaitForSeconds 
    {
        public WaitForSeconds(float seconds) { }
    }
}
