namespace RENNOVIA
{
	public static class AnalyticsKey
	{
		/// <summary>
		/// The event name of a key (its dotted form).
		/// </summary>
		public static string Create(RennoviaAnalyticsKey key)
		{
			return key.ToString();
		}
	}
}
