/*
 * In Awake, leaves the Animation component with only the clip for the current device type. On
 * screens that isPhoneX flags, the common clip is removed and the iPhoneX clip is added if
 * missing; elsewhere the reverse happens. The default clip is cleared first.
 */
using UnityEngine;

/// <summary>
/// Для анимаций, которые требуют отличия анимаций под IPhoneX или обычных девайсов
/// </summary>
public class IPhoneXAnimation : MonoBehaviour
{
    public Animation animComp;

    public AnimationClip commonClip;
    public AnimationClip iPhoneXClip;

    void Awake()
    {
        if (animComp == null)
        {
            animComp = GetComponent<Animation>();
        }

        if (animComp == null)
        {
            return;
        }

        animComp.clip = null;
        // An Animation with no clips at all is left empty, and nothing is added to it.
        if (animComp.GetClipCount() > 0 )
        {
            bool hasCommonClip = false;
            bool hasPhoneXClip = false;

            // Scans the existing states so that a clip already present is not added a second time
            // under its name.
            foreach (AnimationState state in animComp ) 
            {
                if (state.clip == commonClip)
                {
                    hasCommonClip = true;
                }
                else if( state.clip == iPhoneXClip )
                {
                    hasPhoneXClip = true;
                }
            }

            if (IPhoneXExtension.isPhoneX)
            {
                if (hasCommonClip)
                {
                    animComp.RemoveClip( commonClip);
                }

                if (!hasPhoneXClip)
                {
                    animComp.AddClip( iPhoneXClip, iPhoneXClip.name);
                }
            }
            else
            {
                if (hasPhoneXClip)
                {
                    animComp.RemoveClip( iPhoneXClip);
                }

                if (!hasCommonClip )
                {
                    animComp.AddClip( commonClip, commonClip.name);
                }
            }
        }
    }
}
