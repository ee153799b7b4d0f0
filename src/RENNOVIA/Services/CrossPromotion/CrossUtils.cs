using UnityEngine;

namespace RENNOVIA.Services.CrossPromotion
{
	public static class CrossUtils
	{
		/// <summary>
		/// Poses the object at the clip's start without playing it.
		/// </summary>
		public static void SetFirstFrameOfAnimation(Animation animation, string clip)
		{
			SampleAt(animation, clip, false);
		}

		/// <summary>
		/// Poses the object at the clip's end without playing it.
		/// </summary>
		public static void SetLastFrameOfAnimation(Animation animation, string clip)
		{
			SampleAt(animation, clip, true);
		}

		static void SampleAt(Animation animation, string clip, bool end)
		{
			if (animation == null || string.IsNullOrEmpty(clip) || animation[clip] == null)
			{
				return;
			}
			SafeCompHandler.SampleAnimation(animation, clip, end ? animation[clip].length : 0f);
		}
	}
}
