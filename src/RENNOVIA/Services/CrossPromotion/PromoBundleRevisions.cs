namespace RENNOVIA.Services.CrossPromotion
{
	public static class PromoBundleRevisions
	{
		/// <summary>
		/// Bundle revisions this build can load: 1 up to and including latest.
		/// </summary>
		public const int first = 1;
		public const int latest = 2;

		public static bool IsRevisionSupported(int revision)
		{
			return revision >= first && revision <= latest;
		}
	}
}
