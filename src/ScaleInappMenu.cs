/*
 * Scales the menu uniformly in x and y so contentSize fits the orthographic camera's visible area.
 */
using UnityEngine;

public class ScaleInappMenu:MonoBehaviour
{
	public Camera workCamera;
	public Vector2 contentSize;

	private void Awake()
	{
		Vector3 tmp = transform.localScale;
		if (workCamera == null)
		{
			workCamera = Camera.main;
		}
		Vector2 workAreaSize = new Vector2(workCamera.orthographicSize * workCamera.aspect * 2,  workCamera.orthographicSize * 2);
		// Example: orthographicSize 5 and aspect 1.5 give a 15×10 area; content of 20×10 gives k =
		// min(0.75, 1) = 0.75.
		float k = Mathf.Min(workAreaSize.x / contentSize.x, workAreaSize.y / contentSize.y);
		tmp = transform.localScale;
		tmp.x = k;
		tmp.y = k;
		transform.localScale = tmp;
	}
}
