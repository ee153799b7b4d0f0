using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace RENNOVIA.Services.DynamicLinks
{
	/// <summary>
	/// JSON config of the studio's apps: per app tag, its identifier on each platform (the bundle id
	/// the installed-apps check and store links use). Loaded from the saved download
	/// (persistentDataPath/svc-dynamic-links/appsidentifiersstate.json), else the copy in Resources
	/// (svc-dynamic-links/appsidentifiersstate), else empty. Form:
	/// {"_apps": [{"_tag": "foo", "_ids": {"android": "com.example.foo"}}]}
	/// </summary>
	public class AppsIdentifiersState : MgBaseJSONData<AppsIdentifiersState>
	{
		[Serializable]
		public class AppEntry
		{
			public string tag { get { return _tag; } }

			[SerializeField]
			private string _tag;

			[SerializeField]
			private Dictionary<MageAppPlatform, string> _ids;

			public string GetId(MageAppPlatform platform)
			{
				string id;
				return _ids != null && _ids.TryGetValue(platform, out id) ? id : null;
			}
		}

		private const string _nestedFolder = "svc-dynamic-links";
		private const string _assetName = "appsidentifiersstate";

		[SerializeField]
		private AppEntry[] _apps;

		public static string localUri
		{
			get { return Application.persistentDataPath + "/" + _nestedFolder + "/" + _assetName + ".json"; }
		}

		public static AppsIdentifiersState CreateInstanceFromSavedData()
		{
			AppsIdentifiersState state = null;
			if (File.Exists(localUri))
			{
				state = CreateFromFile(localUri);
			}
			if (state == null)
			{
				var textAsset = Resources.Load<TextAsset>(_nestedFolder + "/" + _assetName);
				if (textAsset != null && !string.IsNullOrEmpty(textAsset.text))
				{
					state = CreateFromString(textAsset.text);
				}
			}
			return state ?? new AppsIdentifiersState();
		}

		/// <summary>
		/// The app's identifier on that platform; null when the app or its platform entry is missing.
		/// </summary>
		public string GetAppId(string tag, MageAppPlatform platform)
		{
			var entry = _apps == null ? null : _apps.FirstOrDefault(app => app != null && app.tag == tag);
			return entry == null ? null : entry.GetId(platform);
		}
	}
}
