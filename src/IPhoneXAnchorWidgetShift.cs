/*
 * On screens that IPhoneXExtension.isPhoneX flags, moves the object away from the unsafe screen
 * edges once at Start. With an AnchorWidget present, the shift is added to that widget's 16:9
 * offset entry, or else to its "others" entry. Without one, the transform itself is moved in world
 * space. The horizontal amount is how far the camera's half-width exceeds 1024, the vertical
 * amount is the unsafe bottom zone height, and an optional z rotation follows.
 */
using UnityEngine;




public class IPhoneXAnchorWidgetShift : MonoBehaviour
{
    public Vector3 extraShift;
    public float extraRotation;

    public bool applyAutoXShift = true;
    public bool applyAutoYShift = true;

    bool SuitableForAutoXShift(AnchorWidget anchorComp )
    {
        if( anchorComp == null )
        {
            return false;
        }

        // Only left-side and right-side anchors, at any height, qualify for the horizontal shift;
        // centre-column anchors never do.
        return
            (anchorComp.anchor == AnchorWidget.AnchorType.BottomRight) ||
            (anchorComp.anchor == AnchorWidget.AnchorType.RightMidle) ||
            (anchorComp.anchor == AnchorWidget.AnchorType.TopRight) ||
            (anchorComp.anchor == AnchorWidget.AnchorType.BottomLeft) ||
            (anchorComp.anchor == AnchorWidget.AnchorType.LeftMidle) ||
            (anchorComp.anchor == AnchorWidget.AnchorType.TopLeft);
    }

    bool SuitableForAutoYShift(AnchorWidget anchorComp)
    {
        if( anchorComp == null )
        {
            return false;
        }

        // Only bottom anchors get the vertical lift.
        return
            (anchorComp.anchor == AnchorWidget.AnchorType.BottomRight) ||
            (anchorComp.anchor == AnchorWidget.AnchorType.BottomMidle) ||
            (anchorComp.anchor == AnchorWidget.AnchorType.BottomLeft);
    }

    void Start()
    {
        if( !IPhoneXExtension.isPhoneX )
        {
            return;
        }

        AnchorWidget anchorComp = GetComponent<AnchorWidget>();

        if (anchorComp != null)
        {
            Vector3 shiftPos = Vector3.zero;
            float k;

            if (applyAutoXShift && SuitableForAutoXShift( anchorComp ) )
            {
                k = 1.0f;
                // Right-side anchors get a negative sign and left-side anchors a positive one, so
                // the two sides move in opposite directions.
                if ((anchorComp.anchor == AnchorWidget.AnchorType.BottomRight) ||
                (anchorComp.anchor == AnchorWidget.AnchorType.RightMidle) ||
                (anchorComp.anchor == AnchorWidget.AnchorType.TopRight))
                {
                    k = -1.0f;
                }

                // Example: ortho size 538 and aspect 2.165 give a half-width of about 1165, so the
                // shift is about 141 units times k.
                shiftPos.x = ((Camera.main.orthographicSize * Camera.main.aspect) - 1024.0f) * k;
            }

            if (applyAutoYShift && SuitableForAutoYShift( anchorComp ) )
            {
                shiftPos.y = IPhoneXExtension.GetUnsafeBottomZoneHeight( Camera.main.orthographicSize );
            }

            // Only one offset entry changes, and the 16:9 entry wins when both exist. If neither
            // exists, the shift is dropped.
            if (anchorComp.offset.ContainsKey(MageAppAspectRatio.Aspect16by9))
            {
                anchorComp.offset[MageAppAspectRatio.Aspect16by9] += shiftPos + extraShift;
            }
            else if( anchorComp.offset.ContainsKey(MageAppAspectRatio.AspectOthers))
            {
                anchorComp.offset[MageAppAspectRatio.AspectOthers] += shiftPos + extraShift;
            }
        }
        else
        {
            Vector3 pos = transform.position;
            if( applyAutoXShift )
            {
                // Without an anchor, objects at x > 0 get a positive shift, and objects at zero or
                // negative x get a negative one.
                float k = (pos.x > 0.0f) ? 1.0f : -1.0f;
                pos.x += ((Camera.main.orthographicSize * Camera.main.aspect) - 1024.0f) * k;
            }
            if( applyAutoYShift )
            {
                pos.y += IPhoneXExtension.GetUnsafeBottomZoneHeight(Camera.main.orthographicSize);
            }

            transform.position = pos + extraShift;
        }

        // The rotation applies in both branches and turns the object about its local z axis.
        if (!Mathf.Approximately(extraRotation, 0.0f))
        {
            transform.Rotate(new Vector3(0.0f, 0.0f, extraRotation));
        }
    }
}
