/*
 * Each time the object is enabled, sets its local scale to baseScale times the target camera size
 * over the base camera size, or over baseOrthoSize when there is no base camera.
 */
using UnityEngine;

public class ScaleToCamera : MonoBehaviour
{
    public Camera targetCamComp;
    public Camera baseCamComp;
    public Vector3 baseScale;
    public float baseOrthoSize = 768.0f;

    void OnEnable()
    {
        float scale = (baseCamComp == null) ? targetCamComp.orthographicSize / baseOrthoSize : targetCamComp.orthographicSize / baseCamComp.orthographicSize;
        transform.localScale = scale * baseScale;
    }
}
