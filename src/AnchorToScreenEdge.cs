/*
 * Snaps the object's local y to the top or bottom edge of the main camera's orthographic view,
 * pushed outward by extraShift, either at Start or after a frame delay.
 */
using UnityEngine;

public class AnchorToScreenEdge : MonoBehaviour
{
    public enum AnchorType
    {
        Top,
        Bottom
    }

    public AnchorType anchor;

    public int delayInFrames = 0;

    public float extraShift = 0.0f;
    void AnchorObject()
    {
        Vector3 newPos = transform.localPosition;

        switch (anchor)
        {
            case AnchorType.Top:
                // Example: camera y 0, size 768 and extraShift 10 give y 778 for Top or -778 for
                // Bottom; x and z keep their values.
                newPos.y = Camera.main.transform.position.y + Camera.main.orthographicSize + extraShift;
                break;
            case AnchorType.Bottom:
                newPos.y = Camera.main.transform.position.y - Camera.main.orthographicSize - extraShift;
                break;
        }

        transform.localPosition = newPos;
    }

    void Start()
    {
        if( delayInFrames > 0 )
        {
            StartCoroutine(CoroutineHandler.WaitForANumberOfFrames( delayInFrames, AnchorObject ));
        }
        else
        {
            AnchorObject();
        }
    }
}
