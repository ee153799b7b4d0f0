/// <summary>
/// Where the next in-app view is opened from, for its analytics: GameController sets "AUTO_"
/// before opening it itself, a letter lock "LOCK_"; IAPUILockButtonWithUA reports it with the
/// letter and clears it.
/// </summary>
public static class IAPUICommandButtonWithUA
{
	public static string viewSource;
}
