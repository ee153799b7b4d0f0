using System.Collections.Generic;
using UnityEngine;
using RENNOVIA.Services.CrossPromotion;

/// <summary>
/// Idle animation of the start-screen grid. Characters on screen play their action scenario
/// (their ACT object, active while it plays) one at a time, in grid order, with a pause between
/// them and none while the screen is locked; a character scrolled off screen is stopped. Promo
/// icons play their animation sequence while on screen and stop off screen. An item is on screen
/// while its corners (left-top, right-bottom) are inside the camera view, a quarter item of slack.
/// </summary>
public class BackgroundAnimationCtrl : MonoBehaviour
{
	public float pauseBetweenItems = 2f;

	class Item
	{
		public GameObject act;
		public PromoAnimationController promo;
		public Transform lt, rb;
		public bool visible;
	}

	List<Item> _items = new List<Item>();
	Vector2 _margin;
	bool _running;
	Item _current;
	int _lastIndex = -1;
	float _nextTime;

	public void Init(Vector2 itemSize)
	{
		_margin = 0.25f * itemSize;
		_items.Clear();
		_running = false;
		_current = null;
		_lastIndex = -1;
	}

	public void AddItem(GameObject act, Transform lt, Transform rb)
	{
		act.SetActive(false);
		_items.Add(new Item { act = act, lt = lt, rb = rb });
	}

	// The icon is already playing (StartScreenController starts it on load).
	public void AddItem(PromoAnimationController promo, Transform lt, Transform rb)
	{
		_items.Add(new Item { promo = promo, lt = lt, rb = rb, visible = true });
	}

	public void Run()
	{
		_running = true;
		_nextTime = Time.time;
		UpdateVisibleItems();
	}

	public void UpdateVisibleItems()
	{
		if (!_running)
			return;
		Camera cam = Camera.main;
		Vector3 c = cam.transform.position;
		float halfH = cam.orthographicSize, halfW = halfH * cam.aspect;

		foreach (Item item in _items)
		{
			if (item.lt == null || item.rb == null)
				continue;
			Vector3 lt = item.lt.position, rb = item.rb.position;
			bool visible = lt.x >= c.x - halfW - _margin.x && rb.x <= c.x + halfW + _margin.x &&
			               lt.y <= c.y + halfH + _margin.y && rb.y >= c.y - halfH - _margin.y;
			if (visible == item.visible)
				continue;
			item.visible = visible;

			if (item.promo != null)
			{
				if (visible)
					item.promo.PlayAnimationSequence();
				else
					item.promo.Stop();
			}
			else if (!visible && item.act != null && item.act.activeSelf)
			{
				item.act.SetActive(false);
			}
		}
	}

	void Update()
	{
		if (!_running)
			return;
		if (_current != null)
		{
			if (_current.act != null && _current.act.activeSelf)
				return;
			_current = null;
			_nextTime = Time.time + pauseBetweenItems;
		}
		if (Time.time < _nextTime || StartScreenController.lockTouch || LA_UIEventProxyState.AnyOfAllLocks)
			return;

		for (int n = 1; n <= _items.Count; n++)
		{
			int i = (_lastIndex + n) % _items.Count;
			Item item = _items[i];
			if (item.act == null || !item.visible)
				continue;
			_lastIndex = i;
			_current = item;
			item.act.SetActive(true);
			return;
		}
	}
}
