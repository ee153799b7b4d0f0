using UnityEngine;

/// <summary>
/// Sits on the start screen's ScrollRectMT: NoTouch is true from the start of a drag of the grid
/// until its content has rested for settleTime, so taps on letters, buttons and promo icons are
/// ignored while the grid is dragged.
/// </summary>
public class ReactToScrollDrag : MonoBehaviour
{
	public static bool NoTouch;

	public float settleTime = 0.2f;

	ScrollRectMT _scroll;
	Vector2 _lastPos;
	float _lastMoveTime;

	void Awake()
	{
		NoTouch = false;
		_scroll = GetComponent<ScrollRectMT>();
		if (_scroll != null)
			_scroll.onPreBeginDragEvent += OnBeginDrag;
	}

	void OnBeginDrag()
	{
		NoTouch = true;
		_lastMoveTime = Time.time;
		if (_scroll.content != null)
			_lastPos = _scroll.content.anchoredPosition;
	}

	void LateUpdate()
	{
		if (!NoTouch || _scroll == null || _scroll.content == null)
			return;
		Vector2 pos = _scroll.content.anchoredPosition;
		if (pos != _lastPos)
		{
			_lastPos = pos;
			_lastMoveTime = Time.time;
		}
		else if (Time.time - _lastMoveTime >= settleTime)
		{
			NoTouch = false;
		}
	}

	void OnDestroy()
	{
		NoTouch = false;
		if (_scroll != null)
			_scroll.onPreBeginDragEvent -= OnBeginDrag;
	}
}
