using System;
using System.Collections;
using UnityEngine;

namespace RENNOVIA.Services.CrossPromotion
{
	/// <summary>
	/// Plays a promo icon's animations as its settings say: the intro once (when useIntro), then,
	/// after the switch delay, the background animation over and over with the background delay before
	/// each run (when useBckg). Each part is a clip of an Animation, or, when its playScenario is set, a
	/// reset and a play scenario under root (default: this object; PromoAnimationScenario).
	/// </summary>
	public class PromoAnimationController : MonoBehaviour
	{
		[Serializable]
		public class Part
		{
			public Animation animation;
			public string clip;
			public GameObject root;
			public GameObject resetScenario;
			public GameObject playScenario;

			internal IPromoAnimationItem Create(GameObject owner)
			{
				if (playScenario != null)
				{
					return new PromoAnimationScenario(root != null ? root : owner, resetScenario, playScenario);
				}
				return new PromoAnimationClip(animation, clip);
			}
		}

		public PromoAnimationSettings settings = new PromoAnimationSettings();
		public Part intro = new Part();
		public Part background = new Part();

		private IPromoAnimationItem _intro;
		private IPromoAnimationItem _background;

		public void PlayAnimationSequence()
		{
			Stop();
			if (settings == null || settings.disabled)
			{
				return;
			}
			StartCoroutine("Sequence");
		}

		/// <summary>
		/// Stops the sequence and both animations.
		/// </summary>
		public void Stop()
		{
			StopCoroutine("Sequence");
			if (_intro != null) _intro.Stop();
			if (_background != null) _background.Stop();
		}

		private IEnumerator Sequence()
		{
			if (settings.useIntro)
			{
				if (_intro == null) _intro = intro.Create(gameObject);
				yield return _intro.SetFirstFrameAsync();
				yield return _intro.PlayAsync();
				if (settings.useSwitchDelay)
				{
					yield return new WaitForSeconds(settings.switchDelay.GetRandomValue());
				}
			}
			if (settings.useBckg)
			{
				if (_background == null) _background = background.Create(gameObject);
				while (true)
				{
					if (settings.useBckgDelay)
					{
						yield return new WaitForSeconds(settings.bckgDelay.GetRandomValue());
					}
					yield return _background.SetFirstFrameAsync();
					yield return _background.PlayAsync();
					// At least a frame between runs, so a part with nothing to play cannot spin.
					yield return null;
				}
			}
		}

		private void OnDestroy()
		{
			if (_intro != null) _intro.OnDestroy();
			if (_background != null) _background.OnDestroy();
		}
	}
}
