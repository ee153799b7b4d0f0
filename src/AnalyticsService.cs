/*
 * Singleton front end that sends events to Unity Analytics. In debug builds with the platform's
 * analyticsDebug setting on, LogAnalycs also writes each event to the Unity log. The TrackEvent
 * overloads with fewer arguments fill in the "Default" category and sub-category and forward to
 * the four-argument forms. Those forms wrap a string or long payload as a single "value" entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using RENNOVIA;
using RENNOVIA.FileStorage;

public class AnalyticsService : GlobalSingletonBehaviour<AnalyticsService>
{
	#region Analytics

	private string _defaultCategory = "Default";
	private string _defaultSubCategory = "Default";

	public void SetUserIdentity(string userId)
	{
		// Sets the Unity Analytics user id but sends no custom event; the id only reaches the
		// debug log.
		global::UnityEngine.Analytics.Analytics.SetUserId(userId);

		var logData = new Dictionary<string, object> { { "value", userId } };
		LogAnalycs("SetUserIdentity", logData);
	}

	public void TrackScreen(string screenName)
	{
		var logData = new Dictionary<string, object> { { "value", screenName } };
		global::UnityEngine.Analytics.Analytics.CustomEvent("Location", logData);
		LogAnalycs("Location", logData);
	}

	public void TrackDeeplink(string deeplink)
	{
		var logData = new Dictionary<string, object> { { "value", deeplink } };
		global::UnityEngine.Analytics.Analytics.CustomEvent("Deeplink", logData);
		LogAnalycs("Deeplink", logData);
	}

	public void TrackTransaction(string productId, string transactionId, decimal price, string currencyCode)
	{
	}

	public void TrackTransactionError(string productId, string error)
	{
	}

	/// <summary>
	/// Records the exception's message, type name and stack trace as an "Error" event; e must not
	/// be null because its members are read directly.
	/// </summary>
	public void TrackException(Exception e)
	{
		var logData = new Dictionary<string, object> { { "message", e.Message }, { "type", e.GetType().Name }, { "stackTrace", e.StackTrace } };
		global::UnityEngine.Analytics.Analytics.CustomEvent("Error", logData);
		LogAnalycs("Error", logData);
	}

	/// <summary>
	/// Category and sub-category are not sent: Unity Analytics receives only eventName and args.
	/// args must be a Dictionary&lt;string, object&gt; instance, because it is cast to that type
	/// for logging.
	/// </summary>
	public void TrackEvent(string eventCategory, string eventSubCategory, string eventName, IDictionary<string, object> args)
	{
		global::UnityEngine.Analytics.Analytics.CustomEvent(eventName, args);
		LogAnalycs(eventName, (Dictionary<string, object>)args);
	}

	public void TrackEvent(string eventCategory, string eventName, IDictionary<string, object> args)
	{
		TrackEvent(eventCategory, _defaultSubCategory, eventName, args);
	}

	public void TrackEvent(string eventName, IDictionary<string, object> args)
	{
		TrackEvent(_defaultCategory, _defaultSubCategory, eventName, args);
	}

	/// <summary>
	/// Category and sub-category are dropped here as well; the single string is sent under the key
	/// "value".
	/// </summary>
	public void TrackEvent(string eventCategory, string eventSubCategory, string eventName, string value)
	{
		var logData = new Dictionary<string, object> { { "value", value } };
		global::UnityEngine.Analytics.Analytics.CustomEvent(eventName, logData);
		LogAnalycs(eventName, logData);
	}

	public void TrackEvent(string eventCategory, string eventName, string value)
	{
		TrackEvent(eventCategory, _defaultSubCategory, eventName, value);
	}

	public void TrackEvent(string eventName, string value)
	{
		TrackEvent(_defaultCategory, _defaultSubCategory, eventName, value);
	}

	/// <summary>
	/// The long is boxed into the dictionary, so CustomEvent receives it as a number, not as text.
	/// </summary>
	public void TrackEvent(string eventCategory, string eventSubCategory, string eventName, long value)
	{
		var logData = new Dictionary<string, object> { { "value", value } };
		global::UnityEngine.Analytics.Analytics.CustomEvent(eventName, logData);
		LogAnalycs(eventName, logData);
	}

	public void TrackEvent(string eventCategory, string eventName, long value)
	{
		TrackEvent(eventCategory, _defaultSubCategory, eventName, value);
	}

	public void TrackEvent(string eventName, long value)
	{
		TrackEvent(_defaultCategory, _defaultSubCategory, eventName, value);
	}

	private void LogAnalycs(string name, Dictionary<string, object> eventData)
	{
		// "Log analytics. Works only in debug build." (PrjSettings, the active platform's analyticsDebug).
		if (!Debug.isDebugBuild || !PrjSettings.instance.activePlatformSettings.analyticsDebug)
			return;
		// Builds the log line from key=value pairs joined by ", ". For example,
		// TrackScreen("Menu") logs "AnalyticsService: Location value=Menu".
		var args = new List<string>();
		foreach (var pair in eventData)
			args.Add(pair.Key + "=" + pair.Value);
		Debug.Log("AnalyticsService: " + name + " " + string.Join(", ", args));
	}

	#endregion

	public void Run()
	{
	}

	protected override void DoAwake()
	{

	}
}
