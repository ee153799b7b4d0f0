/*
 * On screens that isPhoneX flags, adds the shift once in Awake to the alignment offset of each
 * listed widget, skipping null entries.
 */
using UnityEngine;

public class IPhoneXGUIShift : MonoBehaviour
{
    public Vector2 shift;
    public SpriteGUIWidget[] widgets;

    void Awake()
    {
        if (!IPhoneXExtension.isPhoneX)
        {
            return;
        }

        foreach (SpriteGUIWidget widget in widgets)
        {
            if (widget != null)
            {
                widget.AlignmentOffset += shift;
            }
        }
    }
}
