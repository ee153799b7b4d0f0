/*
 * MgBasicCameraInputData stores a serializable orthographic size and aspect type.
 * BasicCameraObject copies these at construction and turns the aspect type into a numeric width
 * factor through the device orientation. It then lazily builds a world-space rectangle centred on
 * its position, cached until Refresh is called with a new position.
 */
using PriveNix.DeviceCharacteristics;
using UnityEngine;

namespace PriveNix.Camera2D {
    [System.Serializable]
    public class MgBasicCameraInputData {
        [SerializeField] public float orthoSize;
        public DeviceAspectRatio aspect;

        public MgBasicCameraInputData(float orthoSizeValue, DeviceAspectRatio aspectValue) {
            orthoSize = orthoSizeValue;
            aspect = aspectValue;
        }

        /// <summary>
        /// Only updates this data object; BasicCameraObjects already built from it keep the values
        /// they copied.
        /// </summary>
        public void Refresh(float orthoSizeValue, DeviceAspectRatio aspectValue) {
            orthoSize = orthoSizeValue;
            aspect = aspectValue;
        }
    }


    public class BasicCameraObject {
        private Vector3 _position;
        public float _cachedAspect;
        private float _cachedOrthoSize;

        private RectObject? _screenRectInUnits;

        public BasicCameraObject(MgBasicCameraInputData inputData, Vector3 positionValue) {
            _cachedOrthoSize = inputData.orthoSize;
            // The aspect type is converted with the orientation current at construction and is not
            // re-evaluated later.
            _cachedAspect = CamerasManager.DeviceInfo.orientation.GetOneValue(inputData.aspect);
            _position = positionValue;
        }

        public float CachedAspect {
            get { return _cachedAspect; }
        }

        public float CachedOrthoSize {
            get { return _cachedOrthoSize; }
        }

        public RectObject ScreenRectInUnits {
            get {
                if (!_screenRectInUnits.HasValue) {
                    // Centred on _position with half-width size times aspect. With size 1024,
                    // aspect 1.5 and the origin, the rect is left -1536, bottom -1024, width 3072,
                    // height 2048.
                    _screenRectInUnits = new RectObject(_position.x - _cachedOrthoSize * _cachedAspect, _position.y - _cachedOrthoSize,
                        _cachedOrthoSize * _cachedAspect * 2, _cachedOrthoSize * 2);
                }
                return _screenRectInUnits.Value;
            }
        }

        /// <summary>
        /// This method sets the new position and clears the cached screen rect. Use it if you changed position on the scene.
        /// </summary>
        /// <param name="pos">New position.</param>
        public void Refresh(Vector3 pos) {
            _position = pos;
            // Clearing the cached rect makes the next read rebuild it around the new position;
            // size and aspect stay as constructed.
            _screenRectInUnits = null;
        }
    }
}
