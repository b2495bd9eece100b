// Stand-in for Facebook's Audience Network SDK (ad services can't be had here): loads fill while the device is online.
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public class InterstitialAd
	{
		public Action InterstitialAdDidLoad;
		public Action<string> InterstitialAdDidFailWithError;
		public Action InterstitialAdWillLogImpression;
		public Action InterstitialAdDidClick;
		public Action InterstitialAdDidClose;

		private readonly string placementId;
		private bool loaded;

		public InterstitialAd(string placementId)
		{
			this.placementId = placementId;
			Debug.Log("AudienceNetwork: new InterstitialAd(" + placementId + ")");
		}

		public void LoadAd()
		{
			// Loads here finish within the call, unlike the real SDK's network load.
			loaded = Application.internetReachability != NetworkReachability.NotReachable;
			if (loaded) {
				Debug.Log("AudienceNetwork: InterstitialAd.LoadAd(" + placementId + ") filled");
				if (InterstitialAdDidLoad != null) {
					InterstitialAdDidLoad();
				}
			} else {
				Debug.Log("AudienceNetwork: InterstitialAd.LoadAd(" + placementId + ") failed: offline");
				if (InterstitialAdDidFailWithError != null) {
					InterstitialAdDidFailWithError("Network Error");
				}
			}
		}

		public bool IsValid()
		{
			return loaded;
		}

		public bool Show()
		{
			if (!loaded) {
				Debug.Log("AudienceNetwork: InterstitialAd.Show(" + placementId + ") not loaded: nothing shown");
				return false;
			}
			// Shown and closed at once and never clicked, unlike a real viewer.
			loaded = false;
			Debug.Log("AudienceNetwork: InterstitialAd.Show(" + placementId + ") shown; the viewer closed it");
			if (InterstitialAdWillLogImpression != null) {
				InterstitialAdWillLogImpression();
			}
			if (InterstitialAdDidClose != null) {
				InterstitialAdDidClose();
			}
			return true;
		}
	}
}
