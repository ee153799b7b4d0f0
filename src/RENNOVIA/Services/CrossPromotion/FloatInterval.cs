/*
 * Serializable, read-only float range whose two-argument constructor orders the bounds, so new
 * FloatInterval(5, 2) holds [2, 5]. GetRandomValue uses Unity's float Random.Range, which returns
 * that value when both bounds are equal.
 */
using System;
using UnityEngine;

namespace RENNOVIA.Services.CrossPromotion
{
	[Serializable]
	public struct FloatInterval
	{
		public float min { get { return _min; } }
		public float max { get { return _max; } }

		[SerializeField, HideInInspector]
		private float _min;

		[SerializeField, HideInInspector]
		private float _max;

		public FloatInterval(float value)
		{
			_min = value;
			_max = value;
		}

		public FloatInterval(float minValue, float maxValue)
		{
			_min = Mathf.Min(minValue, maxValue);
			_max = Mathf.Max(minValue, maxValue);
		}

		public float GetRandomValue()
		{
			return UnityEngine.Random.Range(_min, _max);
		}

		public override string ToString()
		{
			return string.Format("[{0}, {1}]", _min, _max);
		}
	}
}
