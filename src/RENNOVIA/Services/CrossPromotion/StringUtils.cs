namespace RENNOVIA.Services.CrossPromotion
{
	public static class StringUtils
	{
		/// <summary>
		/// A bundle code is "r" followed by the bundle revision, optionally with more after a
		/// non-digit ("r2", "R12", "r3b"); the revision is that number, -1 when the code has none.
		/// </summary>
		public static int GetBundleRevisionFromBundleCode(string code)
		{
			if (string.IsNullOrEmpty(code) || (code[0] != 'r' && code[0] != 'R'))
			{
				return -1;
			}
			int end = 1;
			while (end < code.Length && char.IsDigit(code[end]))
			{
				end++;
			}
			int revision;
			return int.TryParse(code.Substring(1, end - 1), out revision) ? revision : -1;
		}
	}
}
