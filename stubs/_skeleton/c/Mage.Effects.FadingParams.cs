using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
namespace Mage.Effects
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    [Serializable] public class FadingParams
    {
    }
}
