/*
 * Checks a rectangle built from a centre, a width and a height: its anchor points, containment,
 * point clamping and conversion to screen coordinates.
 */
using PriveNix;
using PriveNix.ObjectPlacement;
using UnityEngine;
using Xunit;

public class RectObjectTests : GameTest
{
    [Fact]
    public void CornersContainmentClampingAndScreenFlip()
    {
        var r = new RectObject(new Vector2(10, 10), 4, 2);
        // Centre (10, 10), width 4 and height 2 give x from 8 to 12 and y from 9 to 11, so the
        // upper left is (8, 11).
        Assert.Equal(new Vector2(8, 11), r.GetCornerCoords(ObjectAnchor.UpperLeft));
        Assert.Equal(new Vector2(12, 10), r.GetCornerCoords(ObjectAnchor.MiddleRight));
        Assert.Equal(new Vector2(10, 9), r.GetCornerCoords(ObjectAnchor.LowerCenter));
        Assert.True(r.Contains(new Vector2(12, 11)));
        Assert.False(r.Contains(new Vector3(12.1f, 10, 0)));
        // Clamping keeps z: x 20 drops to 12 and y -3 rises to 9.
        Assert.Equal(new Vector3(12, 9, 5), r.KeepPointIn(new Vector3(20, -3, 5)));
        Assert.Equal(new Vector2(9, 10), r.KeepPointIn(new Vector2(9, 10)));
        EngineHost.SetScreenSize(100, 50);
        // With screen height 50, the rect's y becomes 50 - 11 = 39, measured down from its top
        // edge.
        Assert.Equal(new Rect(8, 39, 4, 2), r.ConvertToUnityRect());
        r.Refresh(Vector3.zero);
        Assert.Equal(new Vector2(-2, -1), r.GetCornerCoords(ObjectAnchor.LowerLeft));
        // This constructor takes width 6, height 9 and the lower left corner (2, 2), so the upper
        // right is (8, 11).
        Assert.Equal(new Vector2(8, 11), new RectObject(6, 9, new Vector2(2, 2)).GetCornerCoords(ObjectAnchor.UpperRight));
    }
}
