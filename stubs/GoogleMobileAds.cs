// Stand-in for the Google Mobile Ads SDK (ad services can't be had here): loads fill while the device is online.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		private readonly List<string> testDevices;

		private AdRequest(List<string> testDevices)
		{
			this.testDevices = testDevices;
		}

		internal string Describe()
		{
			return testDevices.Count == 0 ? "" : " test devices: " + string.Join(",", testDevices);
		}

		public class Builder
		{
			private readonly List<string> testDevices = new List<string>();

			public Builder AddTestDevice(string deviceId)
			{
				testDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest(new List<string>(testDevices));
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);

		private readonly int width;
		private readonly int height;

		private AdSize(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public bool IsSmartBanner
		{
			get { return false; }
		}

		public int Height
		{
			get { return height; }
		}

		public override string ToString()
		{
			return width + "x" + height;
		}
	}

	// Same order as the game's BannerPosition, which is cast to this.
	public enum AdPosition
	{
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

// Banners never open or close, and nobody clicks: those events exist for the callers to subscribe.
#pragma warning disable 0067
	public class BannerView
	{
		private readonly string adUnitId;
		private bool destroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
			Debug.Log("GoogleMobileAds: new BannerView(" + adUnitId + ", " + size + ", " + position + ")");
		}

		public void LoadAd(AdRequest request)
		{
			if (destroyed) {
				Debug.Log("GoogleMobileAds: BannerView.LoadAd(" + adUnitId + ") ignored: destroyed");
				return;
			}
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				Debug.Log("GoogleMobileAds: BannerView.LoadAd(" + adUnitId + ") filled" + request.Describe());
				if (OnAdLoaded != null) {
					OnAdLoaded(this, EventArgs.Empty);
				}
			} else {
				Debug.Log("GoogleMobileAds: BannerView.LoadAd(" + adUnitId + ") failed: offline" + request.Describe());
				if (OnAdFailedToLoad != null) {
					OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
				}
			}
		}

		public void Show()
		{
			Debug.Log("GoogleMobileAds: BannerView.Show(" + adUnitId + ")");
		}

		public void Hide()
		{
			Debug.Log("GoogleMobileAds: BannerView.Hide(" + adUnitId + ")");
		}

		public void Destroy()
		{
			destroyed = true;
			Debug.Log("GoogleMobileAds: BannerView.Destroy(" + adUnitId + ")");
		}
	}

	public class InterstitialAd
	{
		private readonly string adUnitId;
		private bool loaded;
		private bool destroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
			Debug.Log("GoogleMobileAds: new InterstitialAd(" + adUnitId + ")");
		}

		public void LoadAd(AdRequest request)
		{
			if (destroyed) {
				Debug.Log("GoogleMobileAds: InterstitialAd.LoadAd(" + adUnitId + ") ignored: destroyed");
				return;
			}
			loaded = Application.internetReachability != NetworkReachability.NotReachable;
			if (loaded) {
				Debug.Log("GoogleMobileAds: InterstitialAd.LoadAd(" + adUnitId + ") filled" + request.Describe());
				if (OnAdLoaded != null) {
					OnAdLoaded(this, EventArgs.Empty);
				}
			} else {
				Debug.Log("GoogleMobileAds: InterstitialAd.LoadAd(" + adUnitId + ") failed: offline" + request.Describe());
				if (OnAdFailedToLoad != null) {
					OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
				}
			}
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded) {
				Debug.Log("GoogleMobileAds: InterstitialAd.Show(" + adUnitId + ") not loaded: nothing shown");
				return;
			}
			loaded = false;
			Debug.Log("GoogleMobileAds: InterstitialAd.Show(" + adUnitId + ") opened; the viewer closed it");
			if (OnAdOpening != null) {
				OnAdOpening(this, EventArgs.Empty);
			}
			if (OnAdClosed != null) {
				OnAdClosed(this, EventArgs.Empty);
			}
		}

		public void Destroy()
		{
			destroyed = true;
			loaded = false;
			Debug.Log("GoogleMobileAds: InterstitialAd.Destroy(" + adUnitId + ")");
		}
	}
#pragma warning restore 0067
}
