/*
 * Sizes an orthographic camera once, in Start, from device aspect data and the inspector settings,
 * then registers it with CamerasManager. The base size comes from basicCameraSettings, and
 * exceptionList can replace it. Exceptions can also set the lower and upper bounds through the
 * neighbouring higher and lower aspect types. The size is rescaled by the aspect ratio, clamped,
 * assigned, and used to shift the camera so the anchored edge stays where the base camera's edge
 * would be. Later changes to the camera are not tracked, and OnDestroy removes the registration.
 */
using System.Collections.Generic;
using PriveNix;
using PriveNix.DeviceCharacteristics;
using PriveNix.ObjectPlacement;
using PriveNix.Camera2D;
using UnityEngine;

/// <summary>
/// This scripts scales the camera according to current display characteristics and to setting below.
/// Scaling is made ones in Start() and CameraSize is assigned to OrthographicSize which can cause problems
/// when you need to resize after Start().
/// If no exception is fitted for exact staded aspect, then basic camera comtrol is performed.
/// If exception is fitted, then camera size is controlled by shift into exception's range - not below minSize and above maxSize.
/// </summary>
public class CameraSizeController: MonoBehaviour {
    /// <summary>
    /// Key under which this camera is registered in CamerasManager.CamerasDictionary and reported
    /// in the stabilized message.
    /// </summary>
    public UICameraType cameraType;
    private Camera _thisCamera;
    private BasicCameraObject _basicCamera;
    public ObjectAnchor anchor;
    /// <summary>
    /// Final hard bounds applied to the resulting size, after the exception-based bounds.
    /// </summary>
    public float minSize = 0.0f;
    public float maxSize = 1024;
    public bool reportAboutEnding = true;
    /// <summary>
    /// Reference camera: the base orthographic size and the aspect type its width is computed for.
    /// </summary>
    public MgBasicCameraInputData basicCameraSettings = new MgBasicCameraInputData(1024, DeviceAspectRatio.FourToThree);
    public List<CameraSizeException> exceptionList = new List<CameraSizeException>();

    [System.Serializable]
    public class CameraSizeException {
        public List<DeviceAspectRatio> exceptionProportions;
        public float orthographicSize;

        public CameraSizeException() {
            exceptionProportions = new List<DeviceAspectRatio>();
        }
    }

    private void Start() {
        _thisCamera = GetComponent(typeof(Camera)) as Camera;
        _basicCamera = new BasicCameraObject(basicCameraSettings, Vector3.zero);

        float thisCameraOrthoSize = _basicCamera.CachedOrthoSize; // for stated aspect
        float minCameraOrthoSize = _basicCamera.CachedOrthoSize; // for higher aspect
        float maxCameraOrthoSize = _basicCamera.CachedOrthoSize; // for lower aspect

        // The neighbouring aspect types are looked up for the current orientation; an exception
        // listing them supplies the lower and upper bounds for the clamp below.
        DeviceAspectRatio higherAspect = CamerasManager.DeviceInfo.orientation.GetHigherAspectType(CamerasManager.DeviceInfo.aspectType);
        DeviceAspectRatio lowerAspect = CamerasManager.DeviceInfo.orientation.GetLowerAspectType(CamerasManager.DeviceInfo.aspectType);
        // Exceptions are checked in list order, so when several match the same aspect type, the
        // last one wins.
        foreach (CameraSizeException exception in exceptionList) {
            if (exception.exceptionProportions.Contains(CamerasManager.DeviceInfo.aspectType)) {
                thisCameraOrthoSize = exception.orthographicSize;
            }
            if (exception.exceptionProportions.Contains(higherAspect)) {
                // An exception may list Unknown; when the neighbour itself is Unknown, the
                // inspector minSize is used instead of that exception's size.
                if (higherAspect == DeviceAspectRatio.Unknown) {
                    minCameraOrthoSize = minSize;
                } else {
                    minCameraOrthoSize = exception.orthographicSize;
                }
            }
            if (exception.exceptionProportions.Contains(lowerAspect)) {
                if (lowerAspect == DeviceAspectRatio.Unknown) {
                    maxCameraOrthoSize = maxSize;
                } else {
                    maxCameraOrthoSize = exception.orthographicSize;
                }
            }
        }

        // Scales the size by the ratio of the aspect value for the device's aspect type to the
        // actual aspect value, then floors it. For example, 1024 with values 1.5 and 1.6 gives
        // 960.
        float resultOrthographicSize = Mathf.FloorToInt(thisCameraOrthoSize * (CamerasManager.DeviceInfo.orientation.GetOneValue(CamerasManager.DeviceInfo.aspectType) / CamerasManager.DeviceInfo.aspectValue));
        resultOrthographicSize = Mathf.Clamp(resultOrthographicSize, minCameraOrthoSize, maxCameraOrthoSize);
        // If rescaling moved the size by less than 5 units, the unscaled size is kept. For
        // example, 1024 versus 1020 keeps 1024.
        thisCameraOrthoSize = (Mathf.Abs(thisCameraOrthoSize - resultOrthographicSize) < 5) ? thisCameraOrthoSize : resultOrthographicSize;
        thisCameraOrthoSize = Mathf.Clamp(thisCameraOrthoSize, minSize, maxSize);

        _thisCamera.orthographicSize = thisCameraOrthoSize;

        Vector2 posShiftCoefs = Vector2.zero;
        switch (anchor) {
            case ObjectAnchor.UpperLeft:
                posShiftCoefs = new Vector2(-1, 1);
                break;
            case ObjectAnchor.UpperCenter:
                posShiftCoefs = new Vector2(0, 1);
                break;
            case ObjectAnchor.UpperRight:
                posShiftCoefs = new Vector2(1, 1);
                break;
            case ObjectAnchor.MiddleLeft:
                posShiftCoefs = new Vector2(-1, 0);
                break;
            case ObjectAnchor.MiddleCenter:
                posShiftCoefs = new Vector2(0, 0);
                break;
            case ObjectAnchor.MiddleRight:
                posShiftCoefs = new Vector2(1, 0);
                break;
            case ObjectAnchor.LowerLeft:
                posShiftCoefs = new Vector2(-1, -1);
                break;
            case ObjectAnchor.LowerCenter:
                posShiftCoefs = new Vector2(0, -1);
                break;
            case ObjectAnchor.LowerRight:
                posShiftCoefs = new Vector2(1, -1);
                break;
        }

        Vector3 positionShifted = this.transform.position;
        // The basic camera sits at the origin, so xMax is its half-width and yMax is its
        // half-height. Each shift is the difference from the new half-extent. With base 1024 and
        // result 960, upper anchors move the camera up by 64, so its top edge stays at base
        // height.
        positionShifted.x = positionShifted.x + posShiftCoefs.x * (_basicCamera.ScreenRectInUnits.xMax - thisCameraOrthoSize * CamerasManager.DeviceInfo.aspectValue);
        positionShifted.y = positionShifted.y + posShiftCoefs.y * (_basicCamera.ScreenRectInUnits.yMax - thisCameraOrthoSize);
        this.transform.position = positionShifted;

        // Dictionary.Add throws if cameraType is already registered, so only one live controller
        // per camera type can register.
        CamerasManager.CamerasDictionary.Add(cameraType, new CameraObject(_thisCamera, _basicCamera));

        if (reportAboutEnding) {
            // Broadcasts only when the message table already has an entry for the stabilized
            // message name.
            if (Messenger.eventTable.ContainsKey(CamerasManager.MessagesDictionary[CameraMessages.CameraIsStabilizied])) {
                Messenger.Broadcast<UICameraType>(CamerasManager.MessagesDictionary[CameraMessages.CameraIsStabilizied], cameraType);
            }
        }
        _thisCamera = null;
    }

    private void OnDestroy() {
        // Frees the cameraType key so another controller can register under it.
        CamerasManager.CamerasDictionary.Remove(cameraType);
    }
}
