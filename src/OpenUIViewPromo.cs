/// <summary>
/// Start-screen state of the cross-promotion icons: StartScreenController sets lockPromoTouches
/// every frame while the grid is locked or dragged, so a promo icon ignores taps then.
/// </summary>
public static class OpenUIViewPromo
{
	public static bool lockPromoTouches;
}
