// Stand-in for the AdColony SDK (ad services can't be had here): zones become available a frame after Configure while the device is online.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdColonyAd
{
	public string zoneId;
}

public static class AdColony
{
	public static Action<bool, string> OnAdAvailabilityChange;
	public static Action OnVideoStarted;
	public static Action<bool> OnVideoFinished;
	public static Action<AdColonyAd> OnVideoFinishedWithInfo;

	private static readonly Dictionary<string, bool> available = new Dictionary<string, bool>();

	private class Announcer : MonoBehaviour
	{
	}

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		Debug.Log("AdColony: Configure(" + appVersion + ", " + appId + ", " + string.Join(",", zoneIds) + ")");
		// The game subscribes after Configure returns, so availability is told on the next frame.
		GameObject host = new GameObject("AdColony");
		host.AddComponent<Announcer>().StartCoroutine(Announce(zoneIds));
	}

	private static IEnumerator Announce(string[] zoneIds)
	{
		yield return null;
		bool online = Application.internetReachability != NetworkReachability.NotReachable;
		foreach (string zoneId in zoneIds) {
			available[zoneId] = online;
			Debug.Log("AdColony: zone " + zoneId + (online ? " has a video" : " has no video: offline"));
			if (OnAdAvailabilityChange != null) {
				OnAdAvailabilityChange(online, zoneId);
			}
		}
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		bool zoneAvailable;
		available.TryGetValue(zoneId, out zoneAvailable);
		return zoneAvailable && Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// ShowVideoAd here reports start and a finish watched to the end within the call; the real SDK
	/// plays the video first and reports these as it goes.
	/// </summary>
	public static bool ShowVideoAd(string zoneId)
	{
		if (!IsVideoAvailable(zoneId)) {
			Debug.Log("AdColony: ShowVideoAd(" + zoneId + ") no video available");
			return false;
		}
		Debug.Log("AdColony: ShowVideoAd(" + zoneId + ") played to its end");
		if (OnVideoStarted != null) {
			OnVideoStarted();
		}
		if (OnVideoFinishedWithInfo != null) {
			OnVideoFinishedWithInfo(new AdColonyAd { zoneId = zoneId });
		}
		if (OnVideoFinished != null) {
			OnVideoFinished(true);
		}
		return true;
	}
}
