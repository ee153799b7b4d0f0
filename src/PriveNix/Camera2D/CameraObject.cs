/*
 * Pairs a Unity Camera with the BasicCameraObject used to size it, and caches values derived from
 * the live camera. The aspect is read once at construction. The orthographic size, the camera's y
 * position, the world rect and the pixel/unit multipliers are computed on first read, each guarded
 * by its own flag. Refresh resets all lazy values except cachedAspect.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PriveNix.Camera2D {
    public class CameraObject {
        public Camera camComponent;
        public BasicCameraObject basicCamera;
        public Transform cachedTransform;
        public float cachedAspect;
        private bool _cachedOrthoSizeIsAssigned;
        private float _cachedOrthoSize;
        private bool _verticalShiftIsAssigned;
        private float _verticalShift;

        private bool _worldToScreenMultiplierIsAssigned;
        private float _worldToScreenMultiplier;
        private bool _screenToWorldMultiplierIsAssigned;
        private float _screenToWorldMultiplier;

        private RectObject? _screenRectInUnits;
        public List<GameObject> floatingObjects;

        public CameraObject(Camera cam, BasicCameraObject basicCameraValue) {
            camComponent = cam;
            basicCamera = basicCameraValue;
            cachedTransform = camComponent.transform;
            // Taken once here; Refresh does not update it.
            cachedAspect = camComponent.aspect;
            floatingObjects = new List<GameObject>();
        }

        public float CachedOrthoSize {
            get {
                if (!_cachedOrthoSizeIsAssigned) {
                    _cachedOrthoSize = camComponent.orthographicSize;
                    _cachedOrthoSizeIsAssigned = true;
                }
                return _cachedOrthoSize;
            }
        }

        public float VerticalShift {
            get {
                if (!_verticalShiftIsAssigned) {
                    // Only the camera's y is cached; ScreenRectInUnits stays horizontally centred
                    // on 0 whatever the camera's x is.
                    _verticalShift = cachedTransform.position.y;
                    _verticalShiftIsAssigned = true;
                }
                return _verticalShift;
            }
        }

        public float WorldToScreenMultiplier {
            get {
                if (!_worldToScreenMultiplierIsAssigned) {
                    // Pixels per world unit vertically. For example, a 768-pixel-high screen over
                    // a 2048-unit rect gives 0.375. Screen.height is read only on first access.
                    _worldToScreenMultiplier = Screen.height / ScreenRectInUnits.height;
                    _worldToScreenMultiplierIsAssigned = true;
                }
                return _worldToScreenMultiplier;
            }
        }

        public float ScreenToWorldMultiplier {
            get {
                if (!_screenToWorldMultiplierIsAssigned) {
                    _screenToWorldMultiplier = ScreenRectInUnits.height / Screen.height;
                    _screenToWorldMultiplierIsAssigned = true;
                }
                return _screenToWorldMultiplier;
            }
        }

        public RectObject ScreenRectInUnits {
            get {
                if (!_screenRectInUnits.HasValue) {
                    // Horizontally centred on 0 and vertically centred on the camera's y, with
                    // half-height equal to the cached orthographic size.
                    _screenRectInUnits = new RectObject(-CachedOrthoSize * cachedAspect, -CachedOrthoSize + VerticalShift,
                        CachedOrthoSize * cachedAspect * 2, CachedOrthoSize * 2);
                }
                return _screenRectInUnits.Value;
            }
        }

        /// <summary>
        /// This method clears all cached data. Use it if you changed anything on the scene.
        /// </summary>
        public void Refresh() {
            // The multipliers depend on the rect, which depends on size and shift. All are cleared
            // together so the next read recomputes the whole chain from the camera's current
            // state.
            _cachedOrthoSizeIsAssigned = false;
            _verticalShiftIsAssigned = false;

            _worldToScreenMultiplierIsAssigned = false;
            _screenToWorldMultiplierIsAssigned = false;

            _screenRectInUnits = null;
        }
    }
}
