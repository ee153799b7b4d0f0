/// <summary>
/// Start-screen state of the cross-promotion icons: StartScreenController sets lockPromoTouches
/// every frame to whether the grid is locked or dragged.
/// </summary>
public static class OpenUIViewPromo
{
	public static bool lockPromoTouches;
}
