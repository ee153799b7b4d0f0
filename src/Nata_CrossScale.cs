/*
 * Sets this object's local scale from the three inspector values once at start.
 */
using UnityEngine;

public class Nata_CrossScale : MonoBehaviour
{
	public float localScaleX;

	public float localScaleY;

	public float localScaleZ;

	private void Start()
	{
		base.gameObject.transform.localScale = new Vector3(localScaleX, localScaleY, localScaleZ);
	}
}
