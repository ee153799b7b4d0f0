using System;
using System.Collections.Generic;
using UnityEngine;

#if UNITY_IPHONE

using UnityEngine.iOS;

#endif

namespace RENNOVIA.Services.Analytics
{
	public class RennoviaSomeAnalytics : GlobalSingletonBehaviour<RennoviaSomeAnalytics>
	{
		private const string KEY_CURRENT_GAME_LAUNCH_COUNT = "CurrentGameLaunchCount";
		private const string KEY_TIME_FIRST_LAUNCH_IN_MINUTES = "TimeFristLaunchInMinutes";
		private const string KEY_TOTAL_GAME_TIME_IN_MINUTES = "TotalGameTimeInMinutes";
		private const string KEY_GRAPHICS_API = "GRAPHICS_API_INFO";

		public static int GameLaunchCount { get; private set; }

		public static int FirstLaunch { get; private set; }

		public static int TimeSinceFirstLaunch
		{
			get { return (int)(DateTime.Now.Ticks / TicksToMinutes) - FirstLaunch; }
		}

		public static int TotalInGameTime
		{
			get { return (int)((DateTime.Now.Ticks - _timeSessionsStart) / TicksToMinutes + _totalGameTimeInMinutes); }
		}


		private static int _totalGameTimeInMinutes;
		private static long _timeSessionsStart;
		public const long TicksToMinutes = 600000000L;


		private void Awake()
		{
			int value = 0;

			MgLocalPrefs.instance.GetInt(KEY_CURRENT_GAME_LAUNCH_COUNT, ref value);
			GameLaunchCount = value + 1;
			MgLocalPrefs.instance.SetInt(KEY_CURRENT_GAME_LAUNCH_COUNT, GameLaunchCount);

			if (MgLocalPrefs.instance.GetInt(KEY_TIME_FIRST_LAUNCH_IN_MINUTES, ref value))
			{
				FirstLaunch = value;
			}
			else
			{
				FirstLaunch = (int)(DateTime.Now.Ticks / TicksToMinutes);
				MgLocalPrefs.instance.SetInt(KEY_TIME_FIRST_LAUNCH_IN_MINUTES, FirstLaunch);
			}

			value = 0;
			MgLocalPrefs.instance.GetInt(KEY_TOTAL_GAME_TIME_IN_MINUTES, ref value);
			_totalGameTimeInMinutes = value;

			_timeSessionsStart = DateTime.Now.Ticks;

			MgLocalPrefs.instance.Save(true);
		}

		private void Start()
		{
			if (!MgLocalPrefs.instance.HasKey(KEY_GRAPHICS_API))
			{
				MgLocalPrefs.instance.SetInt(KEY_GRAPHICS_API, 1);
				MgLocalPrefs.instance.Save(true);
				var key = AnalyticsKey.Create(new RennoviaAnalyticsKey("ot", "graphicsAPI").SetStore().MarkAsExperimental());
				GlobalSingletonBehaviour<AnalyticsService>.instance.TrackEvent(key,
				                                                               new Dictionary<string, object>
				                                                               {
					                                                               {
						                                                               "graphics_api", SystemInfo.graphicsDeviceType.ToString()
					                                                               }
				                                                               });
			}
		}

		private void OnApplicationPause(bool pause)
		{
			if (pause)
			{
				int prevValue = _totalGameTimeInMinutes;
				_totalGameTimeInMinutes = TotalInGameTime;
				if (_totalGameTimeInMinutes != prevValue)
				{
					MgLocalPrefs.instance.SetInt(KEY_TOTAL_GAME_TIME_IN_MINUTES, _totalGameTimeInMinutes);
					MgLocalPrefs.instance.Save(true);
				}
			}
			else
			{
				_timeSessionsStart = DateTime.Now.Ticks;
			}
		}
	}
}
