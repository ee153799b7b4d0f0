/*
 * Plays a promo animation through two ScenarioPlayer templates: a reset scenario that puts the
 * scene in its first pose, and a play scenario. The constructor deactivates both templates,
 * collects the clips named by *anim lines of the reset scenario, and gathers every Animation under
 * the root. Each run instantiates a template copy through _activeScenario, whose setter destroys
 * the previous copy, so at most one copy exists. Stopping destroys that copy and halts any
 * Animation still playing. If any object or ScenarioPlayer is missing, the instance is disabled
 * and every method does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RENNOVIA.Services.CrossPromotion
{
	public class PromoAnimationScenario : IPromoAnimationItem
	{
		public bool isPlaying { get; private set; }

		private bool _disabled
		{
			get
			{
				if (!__disabled)
				{
					if (_resetScenarioObj == null || _playScenarioObj == null)
					{
						__disabled = true;
					}
				}
				return __disabled;
			}
		}

		private GameObject _activeScenario
		{
			get { return __activeScenario; }
			// Templates are kept inactive, so copies start inactive and are switched on here.
			// Assigning null destroys the current copy without creating another.
			set
			{
				if (__activeScenario != null)
				{
					__activeScenario.SetActive(false);
					UnityEngine.GameObject.Destroy(__activeScenario);
				}

				__activeScenario = value;
				if (__activeScenario != null) {
					__activeScenario.SetActive(true);
				}
			}
		}

		private readonly GameObject _resetScenarioObj;
		private readonly List<AnimationData> _animationsToReset;

		private readonly GameObject _playScenarioObj;
		private readonly Animation[] _allAnimations;

		private bool __disabled;
		private GameObject __activeScenario;

		public PromoAnimationScenario(GameObject rootAnimGObj, GameObject resetScenarioGObj, GameObject playScenarioGObj)
		{
			if (rootAnimGObj == null || resetScenarioGObj == null || playScenarioGObj == null)
			{
				__disabled = true;
				return;
			}

			// Deactivated before the component checks, so the templates stay inactive even when
			// the instance ends up disabled.
			resetScenarioGObj.SetActive(false);
			playScenarioGObj.SetActive(false);

			if (playScenarioGObj.GetComponent<ScenarioPlayer>() == null)
			{
				__disabled = true;
				return;
			}

			var scenarioComponent = resetScenarioGObj.GetComponent<ScenarioPlayer>();
			if (scenarioComponent == null)
			{
				__disabled = true;
				return;
			}

			_resetScenarioObj = resetScenarioGObj;
			_animationsToReset = GetAnimationsFromResetScenario(scenarioComponent);

			_playScenarioObj = playScenarioGObj;
			_allAnimations = rootAnimGObj.GetComponentsInChildren<Animation>();
		}

		public void SetFirstFrame()
		{
			if (_disabled)
			{
				return;
			}

			// The collected clips go to their first frame before the reset copy starts; this form
			// does not wait for the copy to finish.
			StopActiveScenario();
			foreach (var anim in _animationsToReset)
			{
				anim.SetFirstFrame();
			}
			_activeScenario = UnityEngine.GameObject.Instantiate(_resetScenarioObj);
		}

		public void Stop()
		{
			if (_disabled)
			{
				return;
			}

			StopActiveScenario();
		}

		public void OnDestroy()
		{
			_activeScenario = null;
			isPlaying = false;
		}

		private void StopActiveScenario()
		{
			if (_activeScenario != null)
			{
				_activeScenario = null;
				// Only when a copy was live, every non-null Animation under the root that is still
				// playing is stopped.
				foreach (var anim in _allAnimations)
				{
					if (anim == null || !anim.isPlaying)
					{
						continue;
					}

					anim.Stop();
				}
			}
		}

		private List<AnimationData> GetAnimationsFromResetScenario(ScenarioPlayer scenario)
		{
			var res = new List<AnimationData>();

			var scenarioObjects = scenario.source_code.objects;

			const string animCode = "*anim";
			var allLines = scenario.source_code.lines;
			foreach (var line in allLines)
			{
				if (string.IsNullOrEmpty(line) || !line.Contains(animCode))
				{
					continue;
				}
				// Example: "*anim intro x" splits into three tokens and names clip intro. Lines
				// with fewer than three tokens, or with a different first token, are skipped.
				var parts = line.Split(new char[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts == null || parts.Length < 3 || parts[0] != animCode)
				{
					continue;
				}
				var clipName = parts[1];
				if (string.IsNullOrEmpty(clipName))
				{
					continue;
				}

				var animationGObj = ParseGameObjectFromLine(line, scenarioObjects);
				if (animationGObj == null)
				{
					continue;
				}
				var animComponent = animationGObj.GetComponent<Animation>();
				if (animComponent == null)
				{
					continue;
				}

				res.Add(new AnimationData(animComponent, clipName));
			}

			return res;
		}

		private GameObject ParseGameObjectFromLine(string line, UnityEngine.Object[] allScenarioObjects)
		{
			var elements = TextWithFields.ParseElements(line);
			foreach (var el in elements)
			{
				if (!TextWithFields.IsTag(el, "&object="))
				{
					continue;
				}
				var value = el;
				TextWithFields.TagAndData(ref value);

				int gObjectIndex;
				if (!int.TryParse(value, out gObjectIndex))
				{
					gObjectIndex = -1;
				}

				// The first element with an in-range index decides the result, which is null if
				// that object is not a GameObject. Unparsable indices become -1 and are skipped.
				if (gObjectIndex >= 0 && gObjectIndex < allScenarioObjects.Length)
				{
					return allScenarioObjects[gObjectIndex] as GameObject;
				}
			}

			return null;
		}

		#region Coroutines
		public System.Collections.IEnumerator SetFirstFrameAsync()
		{
			if (_disabled)
			{
				yield break;
			}

			StopActiveScenario();
			foreach (var anim in _animationsToReset)
			{
				anim.SetFirstFrame();
			}
			_activeScenario = UnityEngine.GameObject.Instantiate(_resetScenarioObj);
			// A scenario signals completion by deactivating its own copy; a copy that Stop or
			// SetFirstFrame destroyed ends the wait too.
			yield return new WaitUntil(() =>
			                           {
				                           return _activeScenario == null || !_activeScenario.activeSelf;
			                           });

			// Destroys the finished copy.
			_activeScenario = null;
			yield return new WaitForEndOfFrame();
		}

		public System.Collections.IEnumerator PlayAsync()
		{
			if (_disabled)
			{
				yield break;
			}

			// isPlaying stays true for as long as the play copy is being waited on.
			isPlaying = true;
			_activeScenario = UnityEngine.GameObject.Instantiate(_playScenarioObj);
			yield return new WaitUntil(() =>
			{
				return _activeScenario == null || !_activeScenario.activeSelf;
			});

			_activeScenario = null;
			isPlaying = false;
		}

		#endregion

		/// <summary>
		/// Pairs an Animation with a clip name so the reset step can put that clip on its first
		/// frame.
		/// </summary>
		private struct AnimationData
		{
			private readonly Animation _animation;
			private readonly string _clipName;

			public AnimationData(Animation animation, string clipName)
			{
				_animation = animation;
				_clipName = clipName;
			}

			public void SetFirstFrame()
			{
				CrossUtils.SetFirstFrameOfAnimation(_animation, _clipName);
			}
		}
	}
}
