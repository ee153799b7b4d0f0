using System.IO;
using UnityEngine;

namespace RENNOVIA.Services.CrossPromotion
{
	public static class CrossBundleManager
	{
		/// <summary>
		/// Folder of the downloaded promo bundles: persistentDataPath/svc-cross-promotion/bundles.
		/// </summary>
		public static string cacheFolder
		{
			get { return Application.persistentDataPath + "/svc-cross-promotion/bundles"; }
		}

		/// <summary>
		/// Deletes the cached bundles of the current store (files named "&lt;store&gt;-prefab-...").
		/// </summary>
		public static void DeleteCachedBundles()
		{
			var folder = cacheFolder;
			if (!Directory.Exists(folder))
			{
				CrossLogger.LogInfoMsg("CrossBundleManager", "No cached bundles at ", folder, ".");
				return;
			}
			var prefix = MageAppStore.std.AutoDetect().ConvertToString() + "-prefab-";
			foreach (var file in Directory.GetFiles(folder, prefix + "*"))
			{
				File.Delete(file);
				CrossLogger.LogInfoMsg("CrossBundleManager", "Deleted bundle ", Path.GetFileName(file), ".");
			}
		}
	}
}
