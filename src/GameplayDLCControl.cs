/// <summary>
/// Exposes draw-more audio settings as fixed values: always enabled, with a delay of 45.
/// </summary>
public static class GameplayDLCControl
{
	#region Constants

	private const int _DEFAULT_DRAW_MORE_AUDIO_DELAY_SL = 45;

	#endregion

	#region Properties
	public static bool IsDrawMoreAudioEnabled
	{
		get
		{
            return true;
		}
	}

	public static int DrawMoreAudioDelay
	{
		get
		{
			return _DEFAULT_DRAW_MORE_AUDIO_DELAY_SL;
		}
	}

	#endregion
}
