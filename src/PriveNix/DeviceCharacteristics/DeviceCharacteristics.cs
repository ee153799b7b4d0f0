using System;
using UnityEngine;

namespace PriveNix.DeviceCharacteristics {
    /// <summary>
    /// Nominal screen proportions, long side to short side, from the narrowest to the widest:
    /// 4:3 (1.333), 3:2 (1.5), 16:10 (1.6), 16:9 (1.778), 19.5:9 (2.167, notched phones).
    /// </summary>
    public enum DeviceAspectRatio {
        Unknown,
        FourToThree,
        ThreeToTwo,
        SixteenToTen,
        SixteenToNine,
        NineteenHalfToNine
    }

    /// <summary>
    /// Landscape or portrait; gives each aspect type's width-to-height value in this orientation and
    /// its neighbours in order of that value.
    /// </summary>
    public class DeviceOrientation {
        static readonly DeviceAspectRatio[] _types = {
            DeviceAspectRatio.FourToThree, DeviceAspectRatio.ThreeToTwo, DeviceAspectRatio.SixteenToTen,
            DeviceAspectRatio.SixteenToNine, DeviceAspectRatio.NineteenHalfToNine
        };
        static readonly float[] _longToShort = { 4f / 3f, 3f / 2f, 16f / 10f, 16f / 9f, 19.5f / 9f };

        public readonly bool isLandscape;

        public DeviceOrientation(bool landscape) {
            isLandscape = landscape;
        }

        /// <summary>
        /// Width / height of the type in this orientation (4:3 gives 1.333 in landscape, 0.75 in
        /// portrait); 0 for Unknown.
        /// </summary>
        public float GetOneValue(DeviceAspectRatio aspect) {
            int i = Array.IndexOf(_types, aspect);
            if (i < 0) return 0f;
            return isLandscape ? _longToShort[i] : 1f / _longToShort[i];
        }

        /// <summary>
        /// The type with the next greater width / height value; Unknown past the last one.
        /// </summary>
        public DeviceAspectRatio GetHigherAspectType(DeviceAspectRatio aspect) {
            return Step(aspect, isLandscape ? 1 : -1);
        }

        public DeviceAspectRatio GetLowerAspectType(DeviceAspectRatio aspect) {
            return Step(aspect, isLandscape ? -1 : 1);
        }

        DeviceAspectRatio Step(DeviceAspectRatio aspect, int step) {
            int i = Array.IndexOf(_types, aspect);
            int j = i + step;
            return (i < 0 || j < 0 || j >= _types.Length) ? DeviceAspectRatio.Unknown : _types[j];
        }

        /// <summary>
        /// The type whose long-to-short value is nearest to the given one.
        /// </summary>
        internal static DeviceAspectRatio Nearest(float longToShort) {
            int best = 0;
            for (int i = 1; i < _types.Length; i++) {
                if (Mathf.Abs(_longToShort[i] - longToShort) < Mathf.Abs(_longToShort[best] - longToShort)) best = i;
            }
            return _types[best];
        }
    }

    /// <summary>
    /// Screen proportions read from Screen.width/height at every access (so a kept instance follows a
    /// resized screen): aspectValue is width / height, aspectType the nearest nominal type (Unknown for
    /// an empty screen).
    /// </summary>
    public class DeviceCharacteristics {
        public DeviceAspectRatio aspectType {
            get {
                float w = Screen.width, h = Screen.height;
                return (w <= 0f || h <= 0f) ? DeviceAspectRatio.Unknown : DeviceOrientation.Nearest(Mathf.Max(w, h) / Mathf.Min(w, h));
            }
        }

        public float aspectValue {
            get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 0f; }
        }

        public DeviceOrientation orientation {
            get { return new DeviceOrientation(Screen.width >= Screen.height); }
        }
    }
}
