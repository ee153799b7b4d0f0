/*
 * Toggles an animation on tap, playing it with sound in alternate directions. A tap during
 * playback only disables the linked close view; starting a new play re-enables it.
 */
using Beldero.Utils;
using UnityEngine;

public class RunClip : MonoBehaviour
{
	public AnimationClip animClip;

	public GameObject playGameObject;

	public GameObject closeUIView;

	private bool _playedForward;

	private AnimBasic _basic;

	private void Awake()
	{
		// Created at awake so that isPlaying can be checked before the first tap.
		_basic = AnimBasic.Create(playGameObject, animClip.name);
	}

	private void DoTap()
	{
		if (!animClip)
		{
			return;
		}
		if (_basic.isPlaying)
		{
			if (closeUIView != null)
			{
				closeUIView.GetComponent<CloseUIView>().enabled = false;
			}
		}
		else if (!_playedForward)
		{
			_basic = Anim.PlayWithSound(playGameObject, animClip.name);
			_playedForward = true;
			if (closeUIView != null)
			{
				closeUIView.GetComponent<CloseUIView>().enabled = true;
			}
		}
		else
		{
			_basic = Anim.PlayWithSound(playGameObject, animClip.name, -1f);
			_playedForward = false;
			if (closeUIView != null)
			{
				closeUIView.GetComponent<CloseUIView>().enabled = true;
			}
		}
	}

	private void OnMouseDownMT()
	{
		DoTap();
	}
}
