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
	// What banners and interstitials share: the ad unit, the events and the load.
	public class AdView
	{
		protected readonly string adUnitId;
		protected bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		protected AdView(string adUnitId, string created)
		{
			this.adUnitId = adUnitId;
			Debug.Log("GoogleMobileAds: new " + GetType().Name + "(" + adUnitId + created + ")");
		}

		protected void log(string call, string outcome = "")
		{
			Debug.Log("GoogleMobileAds: " + GetType().Name + "." + call + "(" + adUnitId + ")" + outcome);
		}

		/// <summary>
		/// Fill here depends only on the device being online, and the result event fires before
		/// LoadAd returns, whereas the real SDK sends the request and raises the event later, when
		/// the answer arrives.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			loaded = Application.internetReachability != NetworkReachability.NotReachable;
			log("LoadAd", (loaded ? " filled" : " failed: offline") + request.Describe());
			if (loaded && OnAdLoaded != null) {
				OnAdLoaded(this, EventArgs.Empty);
			} else if (!loaded && OnAdFailedToLoad != null) {
				OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
			}
		}

		public void Destroy()
		{
			loaded = false;
			log("Destroy");
		}

		protected void openAndClose()
		{
			if (OnAdOpening != null) {
				OnAdOpening(this, EventArgs.Empty);
			}
			if (OnAdClosed != null) {
				OnAdClosed(this, EventArgs.Empty);
			}
		}
	}
#pragma warning restore 0067

	public class BannerView : AdView
	{
		public BannerView(string adUnitId, AdSize size, AdPosition position) : base(adUnitId, ", " + size + ", " + position)
		{
		}

		/// <summary>
		/// Show and Hide only log, and nothing is drawn, whereas the real banner appears on or
		/// leaves the screen.
		/// </summary>
		public void Show()
		{
			log("Show");
		}

		public void Hide()
		{
			log("Hide");
		}
	}

	public class InterstitialAd : AdView
	{
		public InterstitialAd(string adUnitId) : base(adUnitId, "")
		{
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// The viewer closes it at once.
		public void Show()
		{
			if (loaded) {
				loaded = false;
				log("Show", " opened; the viewer closed it");
				openAndClose();
			}
		}
	}
}
