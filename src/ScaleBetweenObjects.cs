/*
 * Stretches and moves this object along X, Y or both so its renderer's bounds span the gap between
 * two transforms. Where a transform is unset, the main orthographic camera's view edge pushed out
 * by margin is used instead. It runs once, at Start or after delayInFrames frames.
 */
using UnityEngine;


public class ScaleBetweenObjects : MonoBehaviour
{
	public Renderer rend;

	public bool scaleX;
	public Transform leftObjTr;
	public Transform rightObjTr;

	public bool scaleY;
	public Transform bottomObjTr;
	public Transform topObjTr;

	public float margin = 50f;

	public int delayInFrames;
	
	
	void Scale()
	{
		Vector3 scale = transform.localScale;
		Vector3 pos = transform.position;

		if (rend == null) { rend = GetComponent<Renderer>(); }
		if (rend == null) return;
		// Bounds size divided by the current scale: the width and height the renderer would have
		// at scale 1, if bounds grow linearly with localScale.
		Vector2 renderSize = new Vector2(rend.bounds.size.x / scale.x, rend.bounds.size.y / scale.y);
		// Where the bounds center sits relative to the pivot, as a fraction of bounds size, so the
		// pivot can be placed to keep that offset after rescaling.
		Vector2 renderPivotOffset = new Vector2((rend.bounds.center.x - transform.position.x) / rend.bounds.size.x,
												(rend.bounds.center.y - transform.position.y) / rend.bounds.size.y);

		float leftPoint, rightPoint, span;

		if (scaleX)
		{
			leftPoint = leftObjTr ? leftObjTr.position.x : Camera.main.transform.position.x - Camera.main.orthographicSize * Camera.main.aspect - margin;
			rightPoint = rightObjTr ? rightObjTr.position.x : Camera.main.transform.position.x + Camera.main.orthographicSize * Camera.main.aspect + margin;

			span = Mathf.Abs(leftPoint - rightPoint);
			scale.x = span / renderSize.x;
			// Example: points -10 and 10 give span 20; with renderSize.x 2 the scale becomes 10,
			// and an offset of 0.25 puts the pivot at -5 so the bounds center lands at 0.
			pos.x = (leftPoint + rightPoint) * 0.5f - renderPivotOffset.x * span;
		}

		if (scaleY)
		{
			leftPoint = bottomObjTr ? bottomObjTr.position.y : Camera.main.transform.position.y - Camera.main.orthographicSize - margin;
			rightPoint = topObjTr ? topObjTr.position.y : Camera.main.transform.position.y + Camera.main.orthographicSize + margin;

			// Abs lets the two edges be given in either order.
			span = Mathf.Abs(leftPoint - rightPoint);
			scale.y = span / renderSize.y;
			pos.y = (leftPoint + rightPoint) * 0.5f - renderPivotOffset.y * span;
		}

		transform.localScale = scale;
		transform.position = pos;
	}


	void Start()
	{
		if (delayInFrames <= 0)
		{
			Scale();
		}
		else
		{
			StartCoroutine( CoroutineHandler.WaitForANumberOfFrames(delayInFrames, Scale) );
		}
	}
}
