namespace RENNOVIA.Services.CrossPromotion
{
	/// <summary>
	/// How promo icons move on the scene (AppSettings.promo.iconMovementType): fixed in their grid
	/// place, or moving with what scrolls them.
	/// </summary>
	public enum IconMovementType
	{
		Static,
		Movable
	}

	/// <summary>
	/// Who drives the icons' animation (AppSettings.promo.iconAnimationControlType): the icon's own
	/// sequence, or an outside controller.
	/// </summary>
	public enum IconAnimationControlType
	{
		Self,
		External
	}
}
