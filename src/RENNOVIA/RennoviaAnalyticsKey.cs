namespace RENNOVIA
{
	/// <summary>
	/// Dotted analytics / remote-settings key: "rennovia.&lt;category&gt;.&lt;action&gt;", then ".&lt;store&gt;" after
	/// SetStore() and ".exp" after MarkAsExperimental(); e.g. ("fvs", "enable").SetStore() gives
	/// "rennovia.fvs.enable.google".
	/// </summary>
	public class RennoviaAnalyticsKey
	{
		private readonly string _category;
		private readonly string _action;
		private string _store;
		private bool _experimental;

		public RennoviaAnalyticsKey(string category, string action)
		{
			_category = category;
			_action = action;
		}

		public RennoviaAnalyticsKey SetStore()
		{
			_store = MageAppStore.std.AutoDetect().ConvertToString();
			return this;
		}

		public RennoviaAnalyticsKey MarkAsExperimental()
		{
			_experimental = true;
			return this;
		}

		public override string ToString()
		{
			var key = "rennovia." + _category + "." + _action;
			if (!string.IsNullOrEmpty(_store)) key += "." + _store;
			return _experimental ? key + ".exp" : key;
		}
	}
}
