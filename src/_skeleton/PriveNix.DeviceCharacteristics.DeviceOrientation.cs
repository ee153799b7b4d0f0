using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
namespace PriveNix.DeviceCharacteristics
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public class DeviceOrientation
    {
        public DeviceAspectRatio GetHigherAspectType(DeviceAspectRatio a) => throw null;
        public DeviceAspectRatio GetLowerAspectType(DeviceAspectRatio a) => throw null;
        public float GetOneValue(DeviceAspectRatio a) => throw null;
    }
}
