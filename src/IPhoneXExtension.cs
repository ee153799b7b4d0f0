/*
 * Converts fixed pixel measures into world units using the ratio of content width to safe zone
 * width. It also decides whether the current screen counts as this wide layout.
 */
using UnityEngine;

public static class IPhoneXExtension
{
    static readonly Vector2 _resolutionInPxl = new Vector2(2436.0f, 1125.0f );
    static readonly float _safeZoneWidthInPxl = 2090.0f;
    static readonly float _unsafeBottomZoneHeightInPxl = 94.0f;

    static readonly float _contentWidthInPxl = 2000.0f;

    static float _pixelToUnitMultiplier
    {
        get
        {
            return _contentWidthInPxl / _safeZoneWidthInPxl;
        }
    }

    public static bool isPhoneX
    {
        get
        {
            float ratio = (float)( Screen.width ) / (float)( Screen.height );
            // Example: 2436 by 1125 gives a ratio of about 2.165, which qualifies, while 1920 by
            // 1080 gives 1.78, which does not.
            return ratio >= 2.1f;
        }
    }

    public static float cameraSize
    {
        get
        {
            // Works out to 0.5 × 1125 × (2000/2090), which is about 538.3 units.
            return 0.5f * _resolutionInPxl.y * _pixelToUnitMultiplier;
        }
    }

    public static float unsafeSideZoneWidth
    {
        get
        {
            return 0.5f * (_resolutionInPxl.x - _safeZoneWidthInPxl) * _pixelToUnitMultiplier;
        }
    }

    public static float GetUnsafeBottomZoneHeight(float cameraSize)
    {
        // Scales linearly with camera size: a size of 562.5 gives 94 units, and half that size
        // gives 47.
        return _unsafeBottomZoneHeightInPxl * ( cameraSize / ( 0.5f * _resolutionInPxl.y ) );
    }
}
