namespace RENNOVIA.FileStorage
{
	/// <summary>
	/// State of one download from the file storage: progress goes from 0 to 1, isDone is set once
	/// the download has ended (loaded or failed).
	/// </summary>
	public class DownloadingProgress
	{
		public bool isDone;
		public float progress;
	}
}
