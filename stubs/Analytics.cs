// Stand-in for the Flurry and Google Analytics SDKs (their servers can't be had here): every hit is recorded in a list and printed.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAgent
{
	public static List<string> hits = new List<string>();

	/// <summary>
	/// init here only logs the key; the Flurry SDK starts its session with it.
	/// </summary>
	public static void init(string apiKey)
	{
		Debug.Log("Flurry: init(" + apiKey + ")");
	}

	public static void logEvent(string eventId)
	{
		Record("logEvent " + eventId);
	}

	public static void logEvent(string eventId, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in parameters) {
			pairs.Add(pair.Key + "=" + pair.Value);
		}
		Record("logEvent " + eventId + " {" + string.Join(", ", pairs) + "}");
	}

	private static void Record(string hit)
	{
		hits.Add(hit);
		Debug.Log("Flurry: " + hit);
	}
}

public class GoogleAnalytics
{
	private static GoogleAnalytics instance;

	private GoogleAnalytics()
	{
	}

	public static GoogleAnalytics getInstance()
	{
		if (instance == null) {
			instance = new GoogleAnalytics();
		}
		return instance;
	}

	public Tracker newTracker(string trackingId)
	{
		Debug.Log("GoogleAnalytics: newTracker(" + trackingId + ")");
		return new Tracker(trackingId);
	}
}

public class Tracker
{
	public static List<string> hits = new List<string>();

	private readonly string trackingId;
	private string screenName;

	internal Tracker(string trackingId)
	{
		this.trackingId = trackingId;
	}

	public void setScreenName(string screenName)
	{
		this.screenName = screenName;
	}

	// A screen-view hit is for the current screen name.
	public void sendScreenView()
	{
		Record("screenview " + screenName);
	}

	public void sendEvent(string category, string action)
	{
		Record("event " + category + " " + action);
	}

	private void Record(string hit)
	{
		hits.Add(hit);
		Debug.Log("GoogleAnalytics: " + trackingId + " " + hit);
	}
}
