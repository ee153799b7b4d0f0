/*
 * Computes a free rectangle, in the GUI camera's world space, that spans from a letter's edges
 * (pushed outward by the expand values) to the pencils board, and stores it for reading through
 * AreaRect once Calculate has run.
 */
using UnityEngine;
using DG.Tweening;
using FullInspector;
using MG.Secure;

public class GetFreeSpaceNextToLetter : MonoBehaviour
{
    public Camera letterCamera;

    public float expandToTheLeft;
    public float expandToTheRight;
    public float expandToTheTop;
    public float expandToTheBottom;

    public Camera guiCamera;
    public Renderer guiPensilsBoardRend;

    private Rect _areaRectContainer;

    public Rect AreaRect
    {
        get
        {
            return _areaRectContainer;
        }
    }

    public void Calculate(GameObject letterObj)
    {
        // The right edge comes from the board's left bound plus expandToTheRight scaled by the
        // board's local x scale, so the offset grows and shrinks with the board.
        float right = guiPensilsBoardRend.bounds.min.x + expandToTheRight * guiPensilsBoardRend.transform.localScale.x;

        Bounds letterB = SafeCompHandler.GetRendBounds(letterObj);

        Vector3 corner = letterB.max;
        corner.x = corner.x - expandToTheLeft;
        corner.y = corner.y + expandToTheTop;

        // The letter-camera world point goes to viewport coordinates and back out through the GUI
        // camera, so both corners end up in the board's space.
        Vector3 topLeftGuiPos = guiCamera.ViewportToWorldPoint(letterCamera.WorldToViewportPoint(corner));

        corner = letterB.min;
        corner.y = corner.y - expandToTheBottom;

        Vector3 bottomGuiPos = guiCamera.ViewportToWorldPoint(letterCamera.WorldToViewportPoint(corner));

        float left = topLeftGuiPos.x;
        float top = topLeftGuiPos.y;
        float bottom = bottomGuiPos.y;

        // Rect takes the bottom-left corner as x and y, so the height is top minus bottom.
        _areaRectContainer = new Rect(left, bottom, right - left, top - bottom);
    }


}
