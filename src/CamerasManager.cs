/*
 * Holds the process-wide camera state as static, lazily created values. These are the message-name
 * table, the registry of CameraObjects keyed by UICameraType, the device characteristics, and UI
 * classifications derived from the device aspect type. Each derived value is computed on first
 * read and then cached.
 */
using System.Collections.Generic;
using PriveNix.AppUI;
using PriveNix.Camera2D;
using PriveNix.DeviceCharacteristics;
using UnityEngine;

public static class CamerasManager {
    public static Dictionary<CameraMessages, string> MessagesDictionary {
        get {
            if (_messagesDictionary == null) {
                _messagesDictionary = new Dictionary<CameraMessages, string>();
                _messagesDictionary.Add(CameraMessages.CameraIsStabilizied, "CameraIsStabilizied");
                _messagesDictionary.Add(CameraMessages.PlaceFloatingObjects, "PlaceFloatingObjects");
            }
            return _messagesDictionary;
        }
    }

    public static Dictionary<UICameraType, CameraObject> CamerasDictionary {
        get {
            if (_camerasDictionary == null) {
                _camerasDictionary = new Dictionary<UICameraType, CameraObject>();
            }
            return _camerasDictionary;
        }
        // Assignments to this property are discarded; the getter always returns the backing
        // dictionary.
        set { }
    }
    
    /// <summary>
    /// Returns null with a warning until a CameraSizeController with cameraType Main has finished
    /// its Start.
    /// </summary>
    public static CameraObject main {
        get {
            if (CamerasDictionary.ContainsKey(UICameraType.Main)) {
                return CamerasDictionary[UICameraType.Main];
            }
            Debug.LogWarning("You are using main camera too early!");
            return null;
        }
    }

    public static DeviceCharacteristics DeviceInfo {
        get {
            if (_deviceInfo == null) {
                _deviceInfo = new DeviceCharacteristics();
            }
            return _deviceInfo;
        }
    }

    public static UITargetDeviceType UIDeviceType {
        get {
            // Unknown means not yet computed, so the classification is taken from
            // DeviceInfo.aspectType once and kept. Every aspect type other than FourToThree and
            // ThreeToTwo maps to SixteenToNine.
            if (_UIDeviceType == UITargetDeviceType.Unknown) {
                if (DeviceInfo.aspectType == DeviceAspectRatio.FourToThree) {
                    _UIDeviceType = UITargetDeviceType.FourToThree;
                } else if (DeviceInfo.aspectType == DeviceAspectRatio.ThreeToTwo) {
                    _UIDeviceType = UITargetDeviceType.ThreeToTwo;
                } else {
                    _UIDeviceType = UITargetDeviceType.SixteenToNine;
                }
            }
            return _UIDeviceType;
        }
    }

    public static UIAppDesignType UIDesignType {
        get {
            if (_uiDesignType == UIAppDesignType.Unknown) {
                // FourToThree and ThreeToTwo count as Wide, and every other aspect type, including
                // Unknown, counts as Narrow. The result is cached like UIDeviceType.
                if (DeviceInfo.aspectType == DeviceAspectRatio.FourToThree || DeviceInfo.aspectType == DeviceAspectRatio.ThreeToTwo) {
                    _uiDesignType = UIAppDesignType.Wide;
                } else {
                    _uiDesignType = UIAppDesignType.Narrow;
                }
            }
            return _uiDesignType;
        }
    }

    /// <summary>
    /// Public backing fields; reading them directly skips the lazy creation in the properties and
    /// can give null.
    /// </summary>
    public static Dictionary<CameraMessages, string> _messagesDictionary;
    public static Dictionary<UICameraType, CameraObject> _camerasDictionary;
    private static DeviceCharacteristics _deviceInfo;
    private static UITargetDeviceType _UIDeviceType;
    private static UIAppDesignType _uiDesignType;
}
