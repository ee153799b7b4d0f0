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
    public class DeviceCharacteristics
    {
        public DeviceAspectRatio aspectType;
        public float aspectValue;
        public DeviceOrientation orientation;
    }
}
