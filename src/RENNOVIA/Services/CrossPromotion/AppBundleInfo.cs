/*
 * Serialized config entry for another app to promote: its tag, the codes of its icon and banner
 * asset bundles, and the UI languages it supports. itemIsValid runs VerifyInputData once and
 * caches the result. The bundle-name methods build lowercase asset bundle names from the current
 * store, the tag, the bundle type and code, and a language.
 */
using System;
using System.Linq;
using UnityEngine;
using RENNOVIA.Services.DynamicLinks;

namespace RENNOVIA.Services.CrossPromotion
{
	[Serializable]
	public class AppBundleInfo
	{
		public string appTag { get { return _appTag; } }

		public bool itemIsValid
		{
			get
			{
				// _init is set before validation, so the checks and their error logs run at most
				// once per instance.
				if (!_init)
				{
					_init = true;
					_isValid = VerifyInputData();
				}

				return _isValid;
			}
		}

		public bool isInstalled
		{
			get { return RENNOVIA.Services.DynamicLinks.AppsIdentifiersContoller.instance.IsInstalled(appTag, true); }
		}

		[SerializeField]
		private string _appTag;

		[SerializeField]
		private string _icoBundleCode = string.Empty;

		[SerializeField]
		private string _bannerBundleCode = string.Empty;

		[SerializeField]
		private MageAppUILang[] _languages;

		private bool _init;
		private bool _isValid = true;

		/// <summary>
		/// Throws if _languages is null. CrossPromoState checks itemIsValid first, and that check
		/// rejects a null or empty list.
		/// </summary>
		public bool IsLanguageAvailable(MageAppUILang lang)
		{
			return _languages.Any(supportedLang => supportedLang == lang);
		}

		public string GetIconAssetBundleName(MageAppUILang lang)
		{
			return GetAssetBundleName("ico", _icoBundleCode, lang);
		}

		public string GetBannerAssetBundleName(MageAppUILang lang)
		{
			return GetAssetBundleName("banner", _bannerBundleCode, lang);
		}

		/// <summary>
		/// Checks run in order, and the first failure logs an error and returns false: required
		/// fields, not the running app's own tag, an entry for the current platform, then supported
		/// icon and banner bundle revisions.
		/// </summary>
		private bool VerifyInputData()
		{
			if (string.IsNullOrEmpty(_appTag) ||
				string.IsNullOrEmpty(_icoBundleCode) ||
				string.IsNullOrEmpty(_bannerBundleCode) ||
				_languages == null || _languages.Length == 0)
			{
				CrossPromoStateController.LogError("Check '_bundles' list in config file - this entry is unusable: _appTag = ",
				                                   _appTag);
				return false;
			}
			if (_appTag == AppSettings.instance.appInfo.appTag)
			{
				CrossPromoStateController.LogError("Remove your app's entry from '_bundles' list in config file: _appTag = ",
				                                   _appTag);
				return false;
			}
			if (!AppsIdentifiersContoller.instance.HasCurrentPlatformEntry(_appTag))
			{
				CrossPromoStateController.LogError(
					"Remove this app's entry from '_bundles' list in config file - it does not support current platform: _appTag = ",
					_appTag);
				return false;
			}
			if (!PromoBundleRevisions.IsRevisionSupported(StringUtils.GetBundleRevisionFromBundleCode(_icoBundleCode)))
			{
				CrossPromoStateController.LogError("Icon bundle revision is not supported by this version of app: _appTag = ",
				                                   _appTag);
				return false;
			}
			if (!PromoBundleRevisions.IsRevisionSupported(StringUtils.GetBundleRevisionFromBundleCode(_bannerBundleCode)))
			{
				CrossPromoStateController.LogError("Banner bundle revision is not supported by this version of app: _appTag = ",
				                                   _appTag);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Example: tag "game2", type "ico", code "x1" and a language give
		/// "&lt;store&gt;-prefab-game2-ico-x1-&lt;language&gt;", all lowercased.
		/// </summary>
		private string GetAssetBundleName(string bundleType, string bundleCode, MageAppUILang lang)
		{
			return string.Format("{0}-{1}-{2}-{3}-{4}-{5}", MageAppStore.std.AutoDetect(), "prefab", appTag, bundleType, bundleCode,
			                     lang).ToLowerInvariant();
		}
	}
}
