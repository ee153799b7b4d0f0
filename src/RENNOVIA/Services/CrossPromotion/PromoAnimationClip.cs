/*
 * Drives one clip of a legacy Animation component in the promo animation sequence. If the
 * component or clip is missing, the instance is disabled. Every call then does nothing, finishes
 * at once or reports a zero length.
 */
using UnityEngine;

namespace RENNOVIA.Services.CrossPromotion
{
	public class PromoAnimationClip : IPromoAnimationItem
	{
		public bool isPlaying { get; private set; }

		/// <summary>
		/// While not yet disabled, availability is rechecked on each read, so a destroyed component
		/// or a removed clip disables the instance for good.
		/// </summary>
		private bool _disabled
		{
			get
			{
				if (!__disabled) {
					if (!CheckAnimationAvailability(_animation, _clipName))
					{
						__disabled = true;
					}
				}
				return __disabled;
			}
		}

		private readonly UnityEngine.Animation _animation;
		private readonly string _clipName;

		private bool __disabled;

		public PromoAnimationClip(UnityEngine.Animation animation, string clipName)
		{
			if (!CheckAnimationAvailability(animation, clipName))
			{
				__disabled = true;
				return;
			}

			_animation = animation;
			_clipName = clipName;
		}

		public void SetFirstFrame()
		{
			if (_disabled)
			{
				return;
			}

			CrossUtils.SetFirstFrameOfAnimation(_animation, _clipName);
		}

		public void Stop()
		{
			if (_disabled)
			{
				return;
			}

			// Animation.Stop halts every clip on the component, so it is called only while this
			// clip is playing.
			if (_animation.IsPlaying(_clipName))
			{
				_animation.Stop();
			}
		}

		public void OnDestroy()
		{
			isPlaying = false;
		}

		public float GetClipLength()
		{
			return _disabled ? 0f : _animation[_clipName].length;
		}

		private bool CheckAnimationAvailability(UnityEngine.Animation anim, string clip)
		{
			return anim != null && !string.IsNullOrEmpty(clip) && anim[clip] != null;
		}

		#region Coroutines

		public System.Collections.IEnumerator SetFirstFrameAsync()
		{
			if (_disabled)
			{
				yield break;
			}

			CrossUtils.SetFirstFrameOfAnimation(_animation, _clipName);
			yield return new WaitForEndOfFrame();
		}

		public System.Collections.IEnumerator SetLastFrameAsync()
		{
			if (_disabled)
			{
				yield break;
			}

			CrossUtils.SetLastFrameOfAnimation(_animation, _clipName);
			yield return new WaitForEndOfFrame();
		}

		public System.Collections.IEnumerator PlayAsync()
		{
			if (_disabled)
			{
				yield break;
			}

			isPlaying = true;
			_animation.Play(_clipName);
			// The wait ends once the component is playing no clip at all.
			yield return new WaitUntil(() =>
			            {
				            return _animation != null && !_animation.isPlaying;
			            });
			isPlaying = false;
		}

		#endregion
	}
}
