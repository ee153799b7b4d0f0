/*
 * Places the letter holder midway between the bottom of the letter camera's view and the home
 * button's lower-left corner. Horizontally it sits at a set fraction of the view width from the
 * left edge. If the first letter under plainLetterPTr is taller than that gap, the whole letter
 * set is scaled down uniformly. Positions are in local space when the object is parented to the
 * letter camera, otherwise in world space.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LetterAnchor : MonoBehaviour
{
    public Camera letterCamera;
    public Transform plainLetterPTr;
    public Transform allLettersPTr;
    public Camera guiCamera;
    public GameObject homeBtnObj;

    public float letterLeftAnchor = 0.1f;
    public float iPhoneXletterLeftAnchor = 0.15f;

    public bool executeInEditor = true;

    const float _MAX_LETTER_SIZE = 971.0f;

    public void UpdatePosition()
    {
        if (letterCamera == null || guiCamera == null ||
            plainLetterPTr == null || homeBtnObj == null || allLettersPTr == null)
        {
            if( Debug.isDebugBuild )
            {
                Debug.LogWarning("One of the public fields is empty!");
            }

            return;
        }

        Transform curLetterTr = plainLetterPTr.childCount > 0 ? plainLetterPTr.GetChild(0) : null;
        if (curLetterTr == null)
        {
            return;
        }

        float letterHeight = SafeCompHandler.GetRendSize(curLetterTr.gameObject).y;
        // The home button's lower-left corner is mapped from the GUI camera, through viewport
        // space, into the letter camera's world space.
        Vector3 homeBtnLeftBotPos = letterCamera.ViewportToWorldPoint( guiCamera.WorldToViewportPoint( SafeCompHandler.GetRendBounds(homeBtnObj).min ) );
        float camBotY = letterCamera.transform.position.y - letterCamera.orthographicSize;

        if (IPhoneXExtension.isPhoneX)
        {
            camBotY += IPhoneXExtension.GetUnsafeBottomZoneHeight(letterCamera.orthographicSize);
        }

        bool isScalee = false;
        // A 50-unit margin is kept between the home button and the letter area.
        float freeSpace = ( homeBtnLeftBotPos.y - camBotY - 50.0f );
        
        if ( freeSpace < letterHeight )
        {
            Vector3 scale = allLettersPTr.localScale;
            // Example: free space 400 and letter height 500 multiply the y scale by 0.8, and x is
            // then set equal to y.
            scale.y *= (freeSpace / letterHeight );
            scale.x = scale.y;
            allLettersPTr.localScale = scale;
            isScalee = true;
        }

        bool isLetterParentCam = transform.parent == letterCamera.transform;
        Vector3 pos = isLetterParentCam ? transform.localPosition : transform.position;
        // Example: ortho size 768, aspect value 2 and anchor 0.1 give a half-width of 1536, so x
        // is -1536 + 0.1 × 3072 = -1228.8 relative to the camera.
        pos.x = -1.0f * (letterCamera.orthographicSize * CamerasManager.DeviceInfo.aspectValue ) + ( IPhoneXExtension.isPhoneX ? iPhoneXletterLeftAnchor : letterLeftAnchor ) * (letterCamera.orthographicSize * CamerasManager.DeviceInfo.aspectValue ) * 2.0f;
        
        if(!isLetterParentCam)
        { 
        pos.x += letterCamera.transform.position.x;
        }

        // The vertical midpoint of the gap, first expressed relative to the camera's y.
        pos.y = 0.5f * ( homeBtnLeftBotPos.y + camBotY ) - letterCamera.transform.position.y;

        if (!isLetterParentCam)
        {
            pos.y += letterCamera.transform.position.y;
        }

        Vector3 mShift = Vector3.zero;
        // Adding half the letter's width makes the anchor point mark the letter's left edge.
        mShift.x += SafeCompHandler.GetRendSize(curLetterTr.gameObject).x * 0.5f;
        LetterData ld = curLetterTr.GetComponent<LetterData>();
        if( ld != null )
        {
            // The extra height above the letter lifts it by half, but only when no scaling was
            // applied.
            if (!isScalee)
            {
                mShift.y += ld.GetExtraHeightAboveLetter(true ) * 0.5f;
            }
            mShift.x += ld.extraShiftFromLeft;
            ld = null;
        }

        pos += mShift;

        if (isLetterParentCam)
        {
            transform.localPosition = pos;
        }
        else
        {
            transform.position = pos;
        }
    }
}
