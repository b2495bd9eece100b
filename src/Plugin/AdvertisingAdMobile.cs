/*
 * Drives Google Mobile Ads interstitials and banners for one provider slot. Initializate builds
 * the shared AdRequest.Builder, adding test devices when enabled, and sets m_initializer. It then
 * creates the interstitial if enabledInterstitial is set, and with showBannerInStart it registers
 * a network-connected handler that configures the banner through Advertising. SDK events become
 * EventResult callbacks on separate listeners for interstitials and banners. Banner visibility is
 * kept in m_showBanner, and every show, hide or reconfigure then calls updateOverlap so the player
 * padding matches it.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using Plugin.Unity;

namespace Plugin
{
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingAdMobile : SingletonDontDestroy<AdvertisingAdMobile> , IAdvertising , IAdvertisingBanner , IAdvertisingInterstitial
	{
		private int id = Advertising.ADMOBILE;

		[Header("Configuration Advertising AdMobile:")]
		public bool actived;
		public bool disabledAutomaticFetchInterstitial;
		public bool disabledAutomaticFetchBanner;
		public bool disabledOverlapBanner;
		public BannerPosition positionBanner;

		[Space(10)]
		[Header("Configuration Advertising Enabled:")]
		public bool enabledInterstitial;

		public bool enabledBanner;

		[Header("Configuration Test Device:")]
		[Space(10)]
		public bool AdMobileEnabledTestDevice;
		public string[] AdMobileTestDevices;

		public string AdMobileBannerId = "ca-app-pub-xxxxxxxxxxxxxxxx/hhhhhhhhhh";
		public string AdMobileInterstitialId = "ca-app-pub-xxxxxxxxxxxxxxxx/hhhhhhhhhh";
		protected AdSize sizeBanner = AdSize.Banner;
		[Header("Show:")]
		public bool showBannerInStart = true;

		/// <summary>
		/// Set when the user leaves the app from an interstitial. AdClosedInterstitial reads it to
		/// decide whether Skipped precedes Closed, then clears it.
		/// </summary>
		private bool m_finished = false;

		private bool m_initializer = false;
		private AdvertisingEvent m_eventAdvertising = null;
		private AdvertisingEvent m_eventInterstitial = null;
		private AdvertisingEvent m_eventBanner = null;
		private bool m_availableBanner = false;
		private bool m_showBanner = false;
		private BannerView m_banner = null;
		private InterstitialAd m_interstitial = null;
		/// <summary>
		/// Created once in Initializate; every LoadAd call, interstitial or banner, builds a fresh
		/// request from it.
		/// </summary>
		private AdRequest.Builder m_adMobileBuilder = null;

		/// <summary>
		/// Listener for the automatically configured banner. On FetchSuccess it shows the banner
		/// through Advertising unless Advertising already reports it shown, so a later successful
		/// load can show a hidden banner again.
		/// </summary>
		private AdvertisingEvent EventBanners = new AdvertisingEvent { 
			CallbackResult = (EventResult e) => {
				switch(e.EventType) {
				case EventTypes.FetchSuccess:
					if(!Advertising.Instance.isShowBanner(Advertising.ADMOBILE)) {
						Advertising.Instance.ShowBanner(Advertising.ADMOBILE);
					}
					break;
				}
			}
		};

		//////////////////////////////////////////////////////////////////////////////

		public int Id {
			get{
				return id;
			}
		}

		public bool Actived {
			get{
				return actived;
			}
			set {
				actived = value;
			}
		}

		public bool DisabledAutomaticFetchInterstitial {
			get {
				return disabledAutomaticFetchInterstitial;
			}
			set {
				disabledAutomaticFetchInterstitial = value;
			}
		}

		public bool DisabledAutomaticFetchBanner {
			get {
				return disabledAutomaticFetchBanner;
			}
			set {
				disabledAutomaticFetchBanner = value;
			}
		}

		public bool DisabledOverlapBanner {
			get {
				return disabledOverlapBanner;
			}
			set {
				disabledOverlapBanner = value;
				// Re-applies padding at once. Turning it off while a banner is shown leaves the
				// current padding as it is, because updateOverlap returns early in that case.
				updateOverlap();
			}
		}

		public bool EnabledInterstitial {
			get {
				return enabledInterstitial;
			}
			set {
				enabledInterstitial = value;
				// Creates the interstitial lazily, only when enabling after initialization and
				// none exists yet.
				if (actived && enabledInterstitial && m_initializer && m_interstitial == null) {
					InitializateInterstitial();
				}
			}
		}

		public bool EnabledBanner {
			get {
				return enabledBanner;
			}
			set {
				enabledBanner = value;
			}
		}

		//////////////////////////////////////////////////////////////////////////////

		public void Initializate(AdvertisingEvent e)
		{
			m_eventAdvertising = e;
			if(actived)
			{
				Debug.Log("AdvertisingAdMobile::Initializate()");
				m_adMobileBuilder = new AdRequest.Builder();
				if(AdMobileEnabledTestDevice)
				{
					// The simulator is always registered as a test device ahead of the configured
					// list.
					m_adMobileBuilder.AddTestDevice(AdRequest.TestDeviceSimulator);
					foreach (string test in AdMobileTestDevices)
					{
						m_adMobileBuilder.AddTestDevice(test);
					}
				}

				m_initializer = true;
				if(enabledInterstitial) {
					InitializateInterstitial();
				}
				// The banner is not created here; it is configured later, when Advertising reports
				// a network connection.
				if(showBannerInStart) {
					automaticShowBanner();
				}
			}
		}

		// Interstitial:

		protected void InitializateInterstitial()
		{
			// Handlers are attached before any LoadAd call below, so the first load's result
			// reaches them.
			m_interstitial = new InterstitialAd(AdMobileInterstitialId);
			m_interstitial.OnAdOpening += AdOpenedInterstitial;
			m_interstitial.OnAdFailedToLoad += AdFailedToLoadInterstitial;
			m_interstitial.OnAdLoaded += AdLoadedInterstitial;
			m_interstitial.OnAdClosed += AdClosedInterstitial;
			m_interstitial.OnAdLeavingApplication += AdLeftApplicationInterstitial;
			if (!disabledAutomaticFetchInterstitial)
			{
				FetchInterstitial();
			}
		}

		public bool isInitializer()
		{
			return m_initializer;
		}

		public bool ShowInterstitial(AdvertisingEvent e = null)
		{
			if(e != null) {
				m_eventInterstitial = e;
			}
			// When nothing is loaded, the interstitial listener gets Failed synchronously and the
			// method returns false.
			if (m_initializer && m_interstitial.IsLoaded())
			{
				m_interstitial.Show();
				return true;
			}
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Failed,this));
			}
			return false;
		}

		public void FetchInterstitial(AdvertisingEvent e = null)
		{
			if(e != null) {
				m_eventInterstitial = e;
			}
			// Loads only when nothing is ready. If an ad is already loaded, the listener gets
			// FetchSuccess at once without a new request.
			if (!isAvailableInterstitial())
			{
				m_interstitial.LoadAd(m_adMobileBuilder.Build());
			}
			else if (m_initializer && m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null)
			{
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
		}

		public bool isAvailableInterstitial()
		{
			return (m_initializer && m_interstitial.IsLoaded());
		}

		// Banner:

		public bool ConfigurateBanner(AdvertisingEvent e = null)
		{
			// Reconfiguring destroys any existing banner, hiding it first if shown. It then clears
			// the shown flag and padding and creates a BannerView at positionBanner, with the
			// BannerPosition value cast straight to AdPosition. On an exception it logs it, leaves
			// m_banner null and returns false.
			try
			{
				if(e != null) {
					m_eventBanner = e;
				}
				if(m_banner != null) {
					if(m_showBanner)
						m_banner.Hide();
					m_banner.Destroy();
				}
				m_showBanner = false;
				updateOverlap();

				// Banner.
				m_banner = new BannerView(AdMobileBannerId, sizeBanner, (AdPosition)positionBanner);
				m_banner.OnAdOpening += AdOpenedBanner;
				m_banner.OnAdFailedToLoad += AdFailedToLoadBanner;
				m_banner.OnAdLoaded += AdLoadedBanner;
				m_banner.OnAdClosed += AdClosedBanner;
				m_banner.OnAdLeavingApplication += AdLeftApplicationBanner;
				// A new banner starts hidden and appears only through ShowBanner.
				m_banner.Hide();

				if(!disabledAutomaticFetchBanner) {
					FetchBanner();
				}
				return true;
			}
			catch(Exception exception) { Debug.LogException(exception); }
			m_banner = null;
			return false;
		}

		public bool isConfigurateBanner()
		{
			return (m_banner != null);
		}

		private void updateOverlap()
		{
			// Example: a shown Bottom banner with overlap disabled and a smart banner on a
			// 600-pixel-tall screen sets bottom padding to 50; hiding sets it back to 0. Left,
			// right and the opposite side keep their current padding values.
			if(m_showBanner) 
			{
				// With overlap allowed, a shown banner leaves the padding untouched.
				if(!disabledOverlapBanner) {
					return;
				}
				switch (positionBanner)
				{
				case BannerPosition.Bottom:
				case BannerPosition.BottomLeft:
				case BannerPosition.BottomRight:
					UnityPlayerResizable.setPaddingDp( UnityPlayerResizable.PaddingDpLeft, UnityPlayerResizable.PaddingDpTop, UnityPlayerResizable.PaddingDpRight, getHeightBanner() );
					break;
				case BannerPosition.Top:
				case BannerPosition.TopLeft:
				case BannerPosition.TopRight:
					UnityPlayerResizable.setPaddingDp( UnityPlayerResizable.PaddingDpLeft, getHeightBanner(), UnityPlayerResizable.PaddingDpRight, UnityPlayerResizable.PaddingDpBottom );
					break;
				}
			}
			else {
				switch (positionBanner)
				{
				case BannerPosition.Bottom:
				case BannerPosition.BottomLeft:
				case BannerPosition.BottomRight:
					UnityPlayerResizable.setPaddingDp( UnityPlayerResizable.PaddingDpLeft, UnityPlayerResizable.PaddingDpTop, UnityPlayerResizable.PaddingDpRight, 0 );
					break;
				case BannerPosition.Top:
				case BannerPosition.TopLeft:
				case BannerPosition.TopRight:
					UnityPlayerResizable.setPaddingDp( UnityPlayerResizable.PaddingDpLeft, 0, UnityPlayerResizable.PaddingDpRight, UnityPlayerResizable.PaddingDpBottom );
					break;
				}
			}
		}

		public bool ShowBanner()
		{
			// Needs a configured, loaded and currently hidden banner; a second call while shown
			// returns false.
			if(m_banner != null && !m_showBanner && isAvailableBanner())
			{
				m_banner.Show();
				m_showBanner = true;
				updateOverlap();
				return true;
			}
			// A failed show keeps the shown flag only for a banner still on screen, so padding state
			// follows what is really on screen.
			m_showBanner = (m_banner != null && m_showBanner);
			return false;
		}

		public void HideBanner()
		{
			if(m_banner != null && m_showBanner)
			{
				m_banner.Hide();
				m_showBanner = false;
				updateOverlap();
			}
		}

		public bool isShowBanner()
		{
			// Also requires the last banner load to have succeeded, so a failed reload makes a
			// visible banner count as not shown.
			return (m_banner != null && m_showBanner && m_availableBanner);
		}

		public void FetchBanner() 
		{
			if(m_banner != null)
			{
				// Loads when nothing is available, otherwise reports FetchSuccess immediately.
				// Does nothing while no banner is configured.
				if(!isAvailableBanner())
				{
					m_banner.LoadAd(m_adMobileBuilder.Build());
				}
				else if(m_eventBanner != null && m_eventBanner.CallbackResult != null) {
					m_eventBanner.CallbackResult(new EventResult(EventTypes.FetchSuccess,this));
				}
			}
		}

		public bool isAvailableBanner() 
		{
			return (m_banner != null && m_availableBanner );
		}

		public int getHeightBanner() 
		{
			// Smart banner height follows screen height: up to 400 gives 32, up to 720 gives 50,
			// above that 90, so 1080 yields 90. A fixed size returns its AdSize height only once a
			// banner exists, otherwise 0.
			if (sizeBanner.IsSmartBanner)
			{
				return (Screen.height <= 400 ? 32 : (Screen.height <= 720 ? 50 : 90));
			}
			if (m_banner != null) {
				return this.sizeBanner.Height;
			}
			return 0;
		}

		/* ////////////////////////////////////////////////////////////////// */
		/* ******************************************************************/
		/* CallBack Result */
		/* ******************************************************************/
		/* ////////////////////////////////////////////////////////////////// */

		// Interstitial:

		protected void AdOpenedInterstitial(object sender, System.EventArgs args)
		{
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Opened,this));
			}
		}

		protected void AdLoadedInterstitial(object sender, System.EventArgs args)
		{
			// A loaded interstitial is reported to both the general listener from Initializate and
			// the interstitial listener.
			if(m_eventAdvertising != null && m_eventAdvertising.CallbackResult != null) {
				m_eventAdvertising.CallbackResult(new EventResult(EventTypes.FetchSuccess,this));
			}
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.FetchSuccess,this));
			}
		}

		protected void AdFailedToLoadInterstitial(object sender, AdFailedToLoadEventArgs args)
		{
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.FetchFailed,this));
			}
		}

		protected void AdClosedInterstitial(object sender, System.EventArgs args)
		{
			// Requests the next interstitial first unless automatic fetch is disabled. It then
			// reports Skipped and Closed, or only Closed if the user left the app during this ad.
			if(!disabledAutomaticFetchInterstitial) {
				FetchInterstitial();
			}
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				if(!m_finished) {
					m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Skipped,this ));
				}
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Closed,this));
			}
			m_finished = false;
		}

		protected void AdLeftApplicationInterstitial(object sender, System.EventArgs args)
		{
			if(!disabledAutomaticFetchInterstitial) {
				FetchInterstitial();
			}
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				// m_finished is set only when a listener exists, so without one the next close
				// still resets it without effect.
				m_finished = true;
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Finished,this));
			}
		}

		// Banner:

		protected void AdOpenedBanner(object sender, System.EventArgs args)
		{
			if(m_eventBanner != null && m_eventBanner.CallbackResult != null) {
				m_eventBanner.CallbackResult(new EventResult(EventTypes.Opened,this));
			}
		}

		protected void AdLoadedBanner(object sender, EventArgs args)
		{
			// Drives isAvailableBanner and isShowBanner; only a failed load clears it again.
			m_availableBanner = true;
			if(m_eventBanner != null && m_eventBanner.CallbackResult != null) {
				m_eventBanner.CallbackResult(new EventResult(EventTypes.FetchSuccess,this));
			}
		}

		protected void AdFailedToLoadBanner(object sender, AdFailedToLoadEventArgs args)
		{
			m_availableBanner = false;
			if(m_eventBanner != null && m_eventBanner.CallbackResult != null) {
				m_eventBanner.CallbackResult(new EventResult(EventTypes.FetchFailed,this));
			}
		}

		protected void AdClosedBanner(object sender, System.EventArgs args)
		{
			if(m_eventBanner != null && m_eventBanner.CallbackResult != null) {
				m_eventBanner.CallbackResult(new EventResult(EventTypes.Closed,this));
			}
		}

		protected void AdLeftApplicationBanner(object sender, System.EventArgs args)
		{
			if(m_eventBanner != null && m_eventBanner.CallbackResult != null) {
				m_eventBanner.CallbackResult(new EventResult(EventTypes.Finished,this));
			}
		}
		private void automaticShowBanner()
		{
			// Each call adds another handler to the static OnNetworkConnected event. Every time it
			// fires, the banner is configured through Advertising with EventBanners, and a failure
			// is only logged.
			Advertising.OnNetworkConnected += () => { 
				if (!Advertising.Instance.ConfigurateBanner(Advertising.ADMOBILE, EventBanners))
				{
					Debug.Log("Error Configurate Banner AdMobile");
				}
			};
		}
	}
}
