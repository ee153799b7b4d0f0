using System.Linq;
using UnityEngine;

namespace RENNOVIA.Services.CrossPromotion
{
	/// <summary>
	/// Console messages of the cross promotion: the first argument is the sender's tag, the rest are
	/// joined, e.g. ("PrjSettings", "Deleted file at ", path) logs "[CrossPromo] PrjSettings: Deleted file at ...".
	/// </summary>
	public static class CrossLogger
	{
		public static void LogInfoMsg(params string[] args)
		{
			Debug.Log(Format(args));
		}

		public static void LogErrorMsg(params string[] args)
		{
			Debug.LogError(Format(args));
		}

		internal static string Format(params object[] args)
		{
			if (args == null || args.Length == 0) return "[CrossPromo]";
			return "[CrossPromo] " + args[0] + ": " + string.Concat(args.Skip(1));
		}
	}
}
