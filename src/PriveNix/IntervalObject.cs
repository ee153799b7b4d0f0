using UnityEngine;

namespace PriveNix {
    /// <summary>
    /// A float interval whose two borders can each be inclusive or exclusive. Contains honours
    /// these flags, while ClampIn ignores them.
    /// </summary>
    [System.Serializable]
    public class IntervalObject {
        /// <summary>
        /// Intervals borders.
        /// </summary>
        public float min, max;
        // Flags for inclusive borders.
        private bool _minInclusive, _maxInclusive;


		/// <summary>
        /// Initializes a new instance of a closed (borders inclusive) IntervalObject.
        /// </summary>
        public IntervalObject() {
            // The default is the single point 0, with both borders included.
            min = 0.0f;
            max = 0.0f;
            _minInclusive = true;
            _maxInclusive = true;
        }


        /// <summary>
        /// Initializes a new instance of the closed (borders inclusive) IntervalObject with range(min, max).
        /// </summary>
        /// <param name='minValue'>
        /// Minimal value.
        /// </param>
        /// <param name='maxValue'>
        /// Max value.
        /// </param>
        public IntervalObject(float minValue, float maxValue) {
            // Swapped borders are reordered, with a warning, rather than rejected.
            if (minValue <= maxValue) {
                min = minValue;
                max = maxValue;
            } else {
                Debug.LogWarning("'minValue' is larger then 'maxValue', reversing interval borders.");
                min = maxValue;
                max = minValue;
            }
            _minInclusive = true;
            _maxInclusive = true;
        }


        /// <summary>
        /// Initializes a new instance of the "IntervalObject" class with parameters.
        /// isMinInclusive and isMaxInclusive marks is the border within the interval.
        /// If borders are the same and not inclusive interval is considered empty.
        /// </summary>
        /// <param name='minValue'>
        /// Minimal value.
        /// </param>
        /// <param name='isMinInclusive'>
        /// Flag for inclusion of minimal value into interval.
        /// </param>
        /// <param name='maxValue'>
        /// Max value.
        /// </param>
        /// <param name='isMaxInclusive'>
        /// Flag for inclusion of max value into interval.
        /// </param>
        public IntervalObject(float minValue, bool isMinInclusive, float maxValue, bool isMaxInclusive) {
            if (minValue <= maxValue) {
                // An equal pair with any excluded border contains nothing. The instance is still
                // built, and a warning is logged.
                if (minValue == maxValue) {
                    if ((!isMinInclusive) && (!isMaxInclusive)) {
                        Debug.LogWarning("Interval is empty since 'minValue' is equal to 'maxValue' and both borders are not inclusive");
                    } else if (isMinInclusive != isMaxInclusive) {
                        Debug.LogWarning("Interval is empty since 'minValue' is equal to 'maxValue' and one of the borders is not inclusive");
                    }
                }
                min = minValue;
                max = maxValue;
            } else {
                Debug.LogWarning("'minValue' is larger then 'maxValue', reversing interval borders.");
                min = maxValue;
                max = minValue;
            }
            _minInclusive = isMinInclusive;
            _maxInclusive = isMaxInclusive;
        }


        /// <summary>
        /// Determines whether this interval contains the specified value.
        /// </summary>
        /// <returns>
        /// Returns true if interval contains value, otherwise returns false.
        /// </returns>
        /// <param name='value'>
        /// Value.
        /// </param>
        public bool Contains(float value) {
            if ((_minInclusive) && (_maxInclusive)) {
                if ((min <= value) && (value <= max)) {
                    return true;
                } else {
                    return false;
                }
            } else if ((_minInclusive) && (!_maxInclusive)) {
                if ((min <= value) && (value < max)) {
                    return true;
                } else {
                    return false;
                }
            } else if ((!_minInclusive) && (_maxInclusive)) {
                if ((min < value) && (value <= max)) {
                    return true;
                } else {
                    return false;
                }
            } else {
                if ((min < value) && (value < max)) {
                    return true;
                } else {
                    return false;
                }
            }
        }


        /// <summary>
        /// Returns random element from interval.
        /// </summary>
        /// <returns>
        /// Random element.
        /// </returns>
        public float RandomElement(float minStep, float maxStep) {
            float res;
            if (_minInclusive && _maxInclusive) {
                // This uses Unity's float Random.Range. An excluded border is avoided only by the
                // step subtracted from it.
                res = Random.Range(min, max);
            } else if (_minInclusive && !_maxInclusive) {
                // The step is meant to keep the result off an excluded border. With a step of 0,
                // the excluded border itself can be returned.
                res = Random.Range(min, max - maxStep);
            } else if (!_minInclusive && _maxInclusive) {
                res = Random.Range(min + minStep, max);
            } else {
                res = Random.Range(min + minStep, max - maxStep);
            }
            return res;
        }


        /// <summary>
        /// Returns random element from interval.
        /// </summary>
        /// <returns>
        /// Random element.
        /// </returns>
        public float RandomElement() {
            // Uses zero steps, so excluded borders are not avoided.
            return RandomElement(0.0f, 0.0f);
        }


        /// <summary>
        /// Clamps the value into the interval.
        /// </summary>
        /// <returns>
        /// The clamped value.
        /// </returns>
        /// <param name='value'>
        /// Value.
        /// </param>
        public float ClampIn(float value) {
            // Clamps to the closed range even when a border is exclusive.
            return Mathf.Clamp(value, min, max);
        }
    }
}
