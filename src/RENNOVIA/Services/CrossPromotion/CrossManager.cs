using System.Collections.Generic;
using UnityEngine;

namespace RENNOVIA.Services.CrossPromotion
{
	/// <summary>
	/// Makes the start screen's promo icons: for each app CrossPromoState promotes in the current
	/// language and the device does not have, a copy of its icon prefab, loaded from Resources at
	/// "svc-cross-promotion/&lt;icon bundle name&gt;" (e.g. "svc-cross-promotion/google-prefab-foo-ico-r1-en").
	/// Apps whose icon is missing are left out.
	/// </summary>
	public class CrossManager
	{
		public const string iconsFolder = "svc-cross-promotion/";

		private static CrossManager _instance;

		public static CrossManager instance
		{
			get { return _instance ?? (_instance = new CrossManager()); }
		}

		private CrossPromoState _state;

		public CrossPromoState state
		{
			get { return _state ?? (_state = CrossPromoState.CreateInstanceFromSavedData()); }
		}

		public List<PromoIconCopy> GetIconCopiesForCurrentLanguage()
		{
			var lang = AppState.instance.currentLang;
			var res = new List<PromoIconCopy>();
			foreach (var app in state.GetPromoTagsListForLanguage(lang))
			{
				if (app.isInstalled)
				{
					continue;
				}
				var prefab = Resources.Load<GameObject>(iconsFolder + app.GetIconAssetBundleName(lang));
				if (prefab == null)
				{
					CrossLogger.LogInfoMsg("CrossManager", "no icon for ", app.appTag, " (", app.GetIconAssetBundleName(lang), ")");
					continue;
				}
				var copy = Object.Instantiate(prefab);
				copy.SetActive(false); // hidden until placed (PromoIconCopy.SetParent): the grid may use fewer icons
				copy.name = "promo_" + app.appTag;
				var icon = copy.GetComponent<PromoIconCopy>();
				if (icon == null) icon = copy.AddComponent<PromoIconCopy>();
				if (icon.animationController == null) icon.animationController = copy.GetComponent<PromoAnimationController>();
				if (icon.animationController == null) icon.animationController = copy.AddComponent<PromoAnimationController>();
				res.Add(icon);
			}
			return res;
		}

		/// <summary>
		/// After a language switch: reads the config again, so the next icons follow the new language
		/// and the latest saved config.
		/// </summary>
		public void ChangedLanguage()
		{
			_state = null;
		}
	}
}
