/*
 * Serialized switches for the intro and background animations; animation is disabled when neither
 * is on, and a switch delay applies only when both are.
 */
using System;
using UnityEngine;

namespace RENNOVIA.Services.CrossPromotion
{
	[Serializable]
	public class PromoAnimationSettings
	{
		public bool disabled { get { return !useIntro && !useBckg; } }
		public bool useSwitchDelay { get { return useIntro && useBckg && switchDelay.max > 0f; } }
		public bool useBckgDelay { get { return bckgDelay.max > 0f; } }

		public bool useIntro;
		public FloatInterval switchDelay;

		public bool useBckg;
		public FloatInterval bckgDelay;
	}
}
