/*
 * On screens that isPhoneX flags, adds three BoxColliders to this object over the unsafe zones.
 * Two are full-height strips, one at each side edge of the main camera view. The third is a bottom
 * strip spanning the width between the two side strips. They are built once at Start, optionally
 * after a frame delay, with each centre converted into local space.
 */
using UnityEngine;

public class IPhoneXColliders : MonoBehaviour
{
    public int delayInFrames = 0;

    void CreateColliders()
    {
        float boxWidth = IPhoneXExtension.unsafeSideZoneWidth;
        float boxHeight = 2.0f * Camera.main.orthographicSize;

        // The left strip's centre sits half a strip width inside the view's left edge, at the
        // object's own depth.
        Vector3 center = new Vector3(Camera.main.transform.position.x - Camera.main.orthographicSize * Camera.main.aspect + 0.5f * boxWidth,
            Camera.main.transform.position.y,
            transform.position.z);

        BoxCollider bc = gameObject.AddComponent<BoxCollider>();
        bc.size = new Vector3(boxWidth, boxHeight, 1.0f);
        bc.center = transform.InverseTransformPoint(center);

        bc = gameObject.AddComponent<BoxCollider>();
        bc.size = new Vector3(boxWidth, boxHeight, 1.0f);
        center.x = Camera.main.transform.position.x + Camera.main.orthographicSize * Camera.main.aspect - 0.5f * boxWidth;
        bc.center = transform.InverseTransformPoint(center);

        // The bottom strip's width is the full view width minus both side strips, so it does not
        // overlap them.
        boxWidth = 2.0f * (Camera.main.orthographicSize * Camera.main.aspect - boxWidth);
        boxHeight = IPhoneXExtension.GetUnsafeBottomZoneHeight(Camera.main.orthographicSize);
        center.x = Camera.main.transform.position.x;
        center.y = Camera.main.transform.position.y - Camera.main.orthographicSize + 0.5f * boxHeight;

        bc = gameObject.AddComponent<BoxCollider>();
        bc.size = new Vector3(boxWidth, boxHeight, 1.0f);
        bc.center = transform.InverseTransformPoint(center);
    }

    void Start()
    {
        if( !IPhoneXExtension.isPhoneX )
        {
            return;
        }

        if (delayInFrames > 0)
        {
            StartCoroutine(CoroutineHandler.WaitForANumberOfFrames(delayInFrames, CreateColliders));
        }
        else
        {
            CreateColliders();
        }
    }
}
