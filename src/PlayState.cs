/// <summary>
/// Which start-screen voice prompt MainVoiceController plays.
/// </summary>
public enum PlayState
{
    inAppAudio,
    inTimeAudio
}
