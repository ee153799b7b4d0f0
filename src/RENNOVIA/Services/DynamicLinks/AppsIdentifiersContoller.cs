using System.Collections.Generic;

namespace RENNOVIA.Services.DynamicLinks
{
	/// <summary>
	/// Answers, for an app tag, whether the app has an identifier on the running platform and whether
	/// that app is installed on the device (SysUtilsProxy). The config is read when the instance is
	/// made; set instance to null to read it again.
	/// </summary>
	public class AppsIdentifiersContoller
	{
		private static AppsIdentifiersContoller _instance;

		public static AppsIdentifiersContoller instance
		{
			get { return _instance ?? (_instance = new AppsIdentifiersContoller()); }
			set { _instance = value; }
		}

		private readonly AppsIdentifiersState _state = AppsIdentifiersState.CreateInstanceFromSavedData();
		private readonly Dictionary<string, bool> _installed = new Dictionary<string, bool>();

		public bool HasCurrentPlatformEntry(string tag)
		{
			return !string.IsNullOrEmpty(_state.GetAppId(tag, MgUnityHelper.platform));
		}

		/// <summary>
		/// Asks the device when forceCheck is set or the tag was never asked; otherwise gives the last answer.
		/// </summary>
		public bool IsInstalled(string tag, bool forceCheck)
		{
			bool installed;
			if (!forceCheck && _installed.TryGetValue(tag, out installed))
			{
				return installed;
			}
			var id = _state.GetAppId(tag, MgUnityHelper.platform);
			installed = !string.IsNullOrEmpty(id) && SysUtilsProxy.AppIsInstalled(id);
			_installed[tag] = installed;
			return installed;
		}
	}
}
