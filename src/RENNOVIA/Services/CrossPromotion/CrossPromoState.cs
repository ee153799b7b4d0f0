/*
 * Holds the cross-promotion config read from JSON: per-language priority lists of app tags for
 * promo and in-app placements, plus the bundle entries those tags refer to.
 * CreateInstanceFromSavedData loads it from a file in persistent data. If that fails it falls back
 * to a Resources text asset, then to an empty instance, and SaveToFile writes to that same file.
 * The lookup methods turn a language into an ordered list of usable bundle entries. File names are
 * built once per run from the detected store and the revision constant.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using RENNOVIA.FileStorage;

namespace RENNOVIA.Services.CrossPromotion
{
	public class CrossPromoState : MgBaseJSONData<CrossPromoState>
	{
		[Serializable]
		public class PriorityListEntry
		{
			public MageAppUILang lang { get { return _lang; } }
			public string[] tags { get { return _tags; } }

			[SerializeField]
			private MageAppUILang _lang;

			[SerializeField]
			private string[] _tags;
		}

		public int codeVersion { get { return _codeVersion; } }

		public static string localUri
		{
			get
			{
				if (__localUri == null)
				{
					__localUri = Application.persistentDataPath + "/" + _nestedFolder + "/" + _assetNameWithExtension;
				}
				return __localUri;
			}
		}

		[SerializeField]
		private string _schemaVersion = "20170725";

		[SerializeField]
		private int _codeVersion;

		[SerializeField]
		private PriorityListEntry[] _priorities;

		[SerializeField]
		private PriorityListEntry[] _inappPriorities;

		[SerializeField]
		private AppBundleInfo[] _bundles;

		/// <summary>
		/// Part of both the local and the remote file names, so changing it means files saved under
		/// the old name are no longer found.
		/// </summary>
		private const int _revision = 1;
		private const string _nestedFolder = "svc-cross-promotion";

		private static string __localUri;
		private static string __assetName;
		private static string __assetNameWithExtension;

		private static string _assetName
		{
			get
			{
				if (__assetName == null)
				{
					__assetName = MgUnityExtension.ConvertToString(MageAppStore.std.AutoDetect()) + "-crosspromostate-" + _revision;
				}
				return __assetName;
			}
		}

		private static string _assetNameWithExtension
		{
			get
			{
				if (__assetNameWithExtension == null)
				{
					__assetNameWithExtension = _assetName + ".json";
				}
				return __assetNameWithExtension;
			}
		}

		/// <summary>
		/// Example: appTag "game2" gives "&lt;container&gt;/release/game2/&lt;asset name&gt;.json";
		/// an empty or null tag leaves out the tag folder.
		/// </summary>
		public static string BuildRemoteUri(string appTag = "")
		{
			var baseRemoteUri = FileStorage.Client.AppConfigContainer + "/release/";
			if (!string.IsNullOrEmpty(appTag))
			{
				return baseRemoteUri + appTag + "/" + _assetNameWithExtension;
			}
			return baseRemoteUri + _assetNameWithExtension;
		}

		public static CrossPromoState CreateInstanceFromSavedData()
		{
			CrossPromoState state = null;
			var uri = CrossPromoState.localUri;
			if (!string.IsNullOrEmpty(uri) && File.Exists(uri))
			{
				state = CrossPromoState.CreateFromFile(uri);
			}

			if (state == null)
			{
				// Resources paths are relative and carry no extension, so the asset name is used
				// without ".json"; uri then names the actual source in the log below.
				uri = _nestedFolder + "/" + _assetName;
				var textAsset = Resources.Load<TextAsset>(uri);
				if (textAsset != null && !string.IsNullOrEmpty(textAsset.text))
				{
					state = CrossPromoState.CreateFromString(textAsset.text);
				}

				if (state == null)
				{
					CrossLogger.LogErrorMsg("CrossPromoState", "can not find source file; init empty instance, v 0");
					return new CrossPromoState();
				}
			}
			CrossPromoStateController.Log("init v ", state.codeVersion, " from ", uri);

			return state;
		}

		public List<AppBundleInfo> GetPromoTagsListForLanguage(MageAppUILang lang)
		{
			return GetTagsListForLanguage(lang, _priorities);
		}

		public List<AppBundleInfo> GetInappTagsListForLanguage(MageAppUILang lang)
		{
			return GetTagsListForLanguage(lang, _inappPriorities);
		}

		public string GetBannerBundleName(string appTag, MageAppUILang lang)
		{
			var appData = _bundles.FirstOrDefault(app => app.appTag == appTag);
			if (appData != null)
			{
				return appData.GetBannerAssetBundleName(lang);
			}
			return string.Empty;
		}

		public bool SaveToFile()
		{
			// The folder is created first because the local file lives inside it.
			var folder = Application.persistentDataPath + "/" + _nestedFolder;
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			return SaveToFile(localUri, true);
		}

		private List<AppBundleInfo> GetTagsListForLanguage(MageAppUILang lang, PriorityListEntry[] priorityEntries)
		{
			var res = new List<AppBundleInfo>();
			if (priorityEntries == null || priorityEntries.Length == 0)
			{
				return res;
			}

			// Uses the entry for the exact language, else the entry marked none. For example, with
			// en: [a, b, a] and none: [c], English gives a then b once each, and any other
			// language uses [c].
			var promoEntry = priorityEntries.FirstOrDefault(item => item.lang == lang);
			if (promoEntry == null)
			{
				promoEntry = priorityEntries.FirstOrDefault(item => item.lang == MageAppUILang.none);
			}

			if (promoEntry == null || promoEntry.tags == null || promoEntry.tags.Length == 0)
			{
				return res;
			}

			var tags = promoEntry.tags.Distinct().ToList();
			foreach (var tag in tags)
			{
				// Tags with no bundle entry, an invalid entry or no support for the language are
				// dropped; the rest keep their priority order.
				var appData = _bundles.FirstOrDefault(app => app.appTag == tag);
				if (appData != null && appData.itemIsValid && appData.IsLanguageAvailable(lang))
				{
					res.Add(appData);
				}
			}
			return res;
		}
	}
}
