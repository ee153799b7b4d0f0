/*
 * Moves an object toward a target in step with an animation. Run arms it. Update waits for a
 * playing clip whose name contains the suffix and records the start position. It then lerps by the
 * clip's normalized time until the animation stops, and disarms.
 */
using UnityEngine;

public class SyncObjMovementToAnim : MonoBehaviour
{
	public Transform objToMoveTr;

	public Animation syncAnimComp;

	public string syncAnimSuffix;

	private bool _isRunning;

	private bool _animIsPlaying;

	private string _fullAnimClipName;

	private Vector3 _startLPos;

	private Vector3 _targetLPos;

	public void Run(Vector3 targetPos)
	{
		_targetLPos = targetPos;
		_isRunning = true;
	}

	private string GetPlayingClipName()
	{
		// Returns the first playing state's name, or empty when none is playing.
		foreach (AnimationState state in syncAnimComp)
		{
			if (syncAnimComp.IsPlaying(state.name))
			{
				return state.name;
			}
		}
		return string.Empty;
	}

	private void Update()
	{
		if (!_isRunning)
		{
			return;
		}
		if (!_animIsPlaying && syncAnimComp.isPlaying)
		{
			_fullAnimClipName = GetPlayingClipName();
			// A clip without the suffix is ignored, and the check repeats next frame.
			if (!string.IsNullOrEmpty(_fullAnimClipName) && _fullAnimClipName.Contains(syncAnimSuffix))
			{
				_animIsPlaying = true;
				_startLPos = objToMoveTr.localPosition;
			}
		}
		if (_animIsPlaying)
		{
			// normalizedTime drives the lerp; a stopped clip (its time rewound) leaves the object at the target.
			objToMoveTr.localPosition = Vector3.Lerp(_startLPos, _targetLPos, syncAnimComp.isPlaying ? syncAnimComp[_fullAnimClipName].normalizedTime : 1f);
			if (_animIsPlaying && !syncAnimComp.isPlaying)
			{
				_animIsPlaying = false;
				_isRunning = false;
			}
		}
	}
}
