namespace RENNOVIA.Services.DynamicLinks
{
	/// <summary>
	/// Answers, for an app tag, whether the app has an identifier on the running platform and whether
	/// that app is installed on the device (SysUtilsProxy). The config is read when the instance is
	/// made.
	/// </summary>
	public class AppsIdentifiersContoller
	{
		private static AppsIdentifiersContoller _instance;

		public static AppsIdentifiersContoller instance
		{
			get { return _instance ?? (_instance = new AppsIdentifiersContoller()); }
		}

		private readonly AppsIdentifiersState _state = AppsIdentifiersState.CreateInstanceFromSavedData();

		public bool HasCurrentPlatformEntry(string tag)
		{
			return !string.IsNullOrEmpty(_state.GetAppId(tag, MgUnityHelper.platform));
		}

		/// <summary>
		/// Asks the device every time (the one caller always passes forceCheck).
		/// </summary>
		public bool IsInstalled(string tag, bool forceCheck)
		{
			var id = _state.GetAppId(tag, MgUnityHelper.platform);
			return !string.IsNullOrEmpty(id) && SysUtilsProxy.AppIsInstalled(id);
		}
	}
}
