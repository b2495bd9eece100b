// Stand-in for the Unity Ads SDK (ad services can't be had here): zones are ready once initialized while the device is online, unless listed as unfilled.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		private static bool initialized;
		// Stand-in only: zones a test leaves without an ad.
		public static List<string> unfilledZones = new List<string>();

		public static bool allowPrecache { get; set; }

		// This platform plays ads.
		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized
		{
			get { return initialized; }
		}

		public static void Initialize(string appId, bool testMode)
		{
			initialized = true;
			Debug.Log("UnityAds: Initialize(" + appId + ", testMode " + testMode + ", precache " + allowPrecache + ")");
		}

		public static bool isReady(string zoneId = null)
		{
			return initialized && Application.internetReachability != NetworkReachability.NotReachable && !unfilledZones.Contains(zoneId);
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			ShowResult result = isReady(zoneId) ? ShowResult.Finished : ShowResult.Failed;
			Debug.Log("UnityAds: Show(" + zoneId + ", pause " + (options != null && options.pause) + ") " + (result == ShowResult.Finished ? "played to its end" : "failed: not ready"));
			if (options != null && options.resultCallback != null) {
				options.resultCallback(result);
			}
		}
	}
}
