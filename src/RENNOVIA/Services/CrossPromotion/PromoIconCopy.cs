using UnityEngine;

namespace RENNOVIA.Services.CrossPromotion
{
	/// <summary>
	/// A copy of a promoted app's icon placed on the start screen; CrossManager makes it (hidden) from
	/// the icon prefab of the app's icon bundle, SetParent places and shows it.
	/// </summary>
	public class PromoIconCopy : MonoBehaviour
	{
		public PromoAnimationController animationController;

		public void SetParent(Transform parent, Vector3 localPos, Vector3 localScale)
		{
			transform.parent = parent;
			transform.localPosition = localPos;
			transform.localScale = localScale;
			gameObject.SetActive(true);
		}

		/// <summary>
		/// Scales the icon, keeping its proportions, so its sized renderers fit size (x, y).
		/// </summary>
		public void SetSize(Vector3 size)
		{
			var renderers = GetComponentsInChildren<Renderer>();
			Bounds bounds = new Bounds();
			bool any = false;
			foreach (var rend in renderers)
			{
				if (rend.bounds.size.x <= 0f || rend.bounds.size.y <= 0f) continue;
				if (any) bounds.Encapsulate(rend.bounds);
				else bounds = rend.bounds;
				any = true;
			}
			float k = Mathf.Min(size.x / bounds.size.x, size.y / bounds.size.y);
			transform.localScale = transform.localScale * k;
		}
	}
}
