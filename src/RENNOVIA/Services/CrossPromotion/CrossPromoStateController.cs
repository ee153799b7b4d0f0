using UnityEngine;

namespace RENNOVIA.Services.CrossPromotion
{
	/// <summary>
	/// Messages about the crosspromostate config. Log writes only while AppSettings' promo log of the
	/// config processing is on (promo.logMessages and crossPromoStateLog.processing); errors always.
	/// </summary>
	public static class CrossPromoStateController
	{
		public static void Log(params object[] args)
		{
			var promo = AppSettings.instance.promo;
			var log = promo != null && promo.crossPromoStateLog != null ? promo.crossPromoStateLog.processing : null;
			if (log != null && log.enabled)
			{
				Debug.Log(Format(args));
			}
		}

		public static void LogError(params object[] args)
		{
			Debug.LogError(Format(args));
		}

		static string Format(object[] args)
		{
			return "[CrossPromo] CrossPromoState: " + string.Concat(args);
		}
	}
}
