/*
 * At Start, centres the object on the main camera in x and y. It then scales the object against
 * the camera view using size plus margins, skipping scaling when either size component is not
 * positive.
 */
using UnityEngine;

public class ScaleToScreenSize : MonoBehaviour
{
    public Vector2 size = Vector3.one;
    public Vector2 margins = Vector2.zero;
    public bool keepProportion = true;

    void Start()
    {
        Vector2 cameraSize = new Vector2(Camera.main.orthographicSize * Camera.main.aspect * 2.0f, Camera.main.orthographicSize * 2.0f);
        Vector2 mpos = Camera.main.transform.position;
        transform.position = new Vector3(mpos.x, mpos.y, transform.position.z);

        if (size.x > 0.0f && size.y > 0.0f)
        {
            if (keepProportion)
            {
                // The larger ratio is used, so the content covers the whole view and may overflow
                // one axis: a 2000 by 1000 view with size 1000 by 1000 gives a scale of 2.
                float appliedScale = Mathf.Max(cameraSize.x / (size.x + margins.x), cameraSize.y / (size.y + margins.y));
                transform.localScale = new Vector3(appliedScale, appliedScale, 1.0f);
            }
            else
            {
                transform.localScale = new Vector3(cameraSize.x / (size.x + margins.x), cameraSize.y / (size.y + margins.y), 1);
            }
        }
    }
}
