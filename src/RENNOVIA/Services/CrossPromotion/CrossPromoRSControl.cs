using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace RENNOVIA.Services.CrossPromotion
{
	/// <summary>
	/// Grid places of the promo icons, from the remote setting "cp_places_&lt;lang&gt;" (platform
	/// dependent key), field "places": the numbers in it are 1-based grid slots, e.g. "places=4,11".
	/// Places are sorted, duplicates and slots below 1 or past the grid's end are dropped (the i-th
	/// place, 0-based, can be at most alphabet length + i + 1); no setting, no places.
	/// </summary>
	public static class CrossPromoRSControl
	{
		private const string _RS_KEY_PREFIX = "cp_places_";
		private const string _RS_FIELD_PLACES = "places";

		public static List<int> GetPlaces(MageAppUILang lang)
		{
			var key = RemoteSettingsWrapper.GetPlatformDependantKey(_RS_KEY_PREFIX + lang.ConvertToString());
			var values = RemoteSettingsWrapper.ParseRemoteSettingsString(key, new[] { _RS_FIELD_PLACES });
			var parsed = new SortedSet<int>();
			if (values != null && values.Length > 0 && !string.IsNullOrEmpty(values[0]))
			{
				foreach (Match match in Regex.Matches(values[0], "[0-9]+"))
				{
					int place;
					if (int.TryParse(match.Value, out place) && place >= 1) parsed.Add(place);
				}
			}
			var res = new List<int>();
			var alphabetLength = AlphabetsData.GetAlphabetLength(lang);
			foreach (var place in parsed)
			{
				if (place > alphabetLength + res.Count + 1) break;
				res.Add(place);
			}
			return res;
		}
	}
}
