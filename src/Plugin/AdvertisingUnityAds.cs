/*
 * Adapts Unity Ads to the interstitial and video interfaces, each with its own zone and its own
 * stored event. Initializate starts the SDK only when actived and the platform is supported, with
 * precaching on, so a zone becomes ready through the SDK's own loading. The Fetch methods request
 * nothing and only report FetchSuccess when the zone is already ready, staying silent otherwise.
 * Show methods report Failed at once when the zone is not ready, or map the SDK's finish, skip or
 * failure result onto the stored event; no Opened or Closed events are sent.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using SimpleJSON;

namespace Plugin {
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingUnityAds : SingletonDontDestroy<AdvertisingUnityAds>, IAdvertising, IAdvertisingInterstitial, IAdvertisingVideo {

		private int id = Advertising.UNITYADS;
		public int Id {
			get { return id; }
		}
		
		[Header("Configuration Advertising UnityAds:")]
		public bool actived;
		public bool Actived {
			get { return actived; }
			set{ actived = value; }
		}
		
		public bool disabledAutomaticFetchInterstitial;
		public bool DisabledAutomaticFetchInterstitial {
			get { return disabledAutomaticFetchInterstitial; }
			set { disabledAutomaticFetchInterstitial = value; }
		}
		
		public bool disabledAutomaticFetchVideo;
		public bool DisabledAutomaticFetchVideo {
			get { return disabledAutomaticFetchVideo; }
			set { disabledAutomaticFetchVideo = value; }
			
		}
		
		[Header("Configuration Advertising Enabled:")]
		[Space(10)]
		public bool enabledInterstitial;
		public bool EnabledInterstitial {
			get { return enabledInterstitial; }
			set { enabledInterstitial = value; }
		}
		
		public bool enabledVideo;
		public bool EnabledVideo {
			get { return enabledVideo; }
			set { enabledVideo = value; }
		}

		[Header("Configuration Test Device:")]
		[Space(10)]
		public bool testMode;

		public string UnityAdsGameId = "xxxxxxxx";
		public string UnityAdsZone = "NameZone";
		public string UnityAdsVideoZone = "NameZone";
		public string UnityAdsRewardedVideoZone = "NameZone";
	
		private bool m_initializer;
		private AdvertisingEvent m_eventAdvertising;
		private AdvertisingEvent m_eventInterstitial;
		private AdvertisingEvent m_eventVideo;
		
		//ADVERTISING

		public void Initializate (AdvertisingEvent e) {
			
			m_eventAdvertising = e;
			
			if (actived) {
				Debug.Log("AdvertisingUnityAds::Initializate()");
				if (Advertisement.isSupported) { // If runtime platform is supported...
					Advertisement.allowPrecache = true;
					// testMode is handed to the SDK here; m_initializer is set only on supported
					// platforms, so every availability check fails elsewhere.
					Advertisement.Initialize(UnityAdsGameId, testMode);
					m_initializer = true;
				} else {
					Debug.Log("AdvertisingUnityAds::Initializate() > Platform not supported");
				}
			}
			
		}
		
		public bool isInitializer (){
			return m_initializer;
		}
		
		//INTERSTITIALS

		public bool ShowInterstitial (AdvertisingEvent e = null) {
			
			if (e != null) {
				m_eventInterstitial = e;
			}

			if (isAvailableInterstitial ()) {

				// Interstitials are shown with pause set to true, videos with it false. The
				// callback reads m_eventInterstitial when the ad ends, so an event passed to a
				// later call in the meantime receives this result.
				Advertisement.Show (UnityAdsZone, new ShowOptions { pause = true, resultCallback = result => {

						if ( m_eventInterstitial != null && m_eventInterstitial.CallbackResult!=null) {

							switch (result) {

								case ShowResult.Failed:
									m_eventInterstitial.CallbackResult (new EventResult (EventTypes.Failed, this));
									break;
								case ShowResult.Finished:
									m_eventInterstitial.CallbackResult (new EventResult (EventTypes.Finished, this));
									break;
								case ShowResult.Skipped:
									m_eventInterstitial.CallbackResult (new EventResult (EventTypes.Skipped, this));
									break;

							}
                        
						}

					} 
				});

				return true;
				
			} else if( m_eventInterstitial != null && m_eventInterstitial.CallbackResult!=null) {
				m_eventInterstitial.CallbackResult (new EventResult (EventTypes.Failed, this));
			}
			
			return false;
		}
		
		public void FetchInterstitial (AdvertisingEvent e = null) {
			
			if (e != null) {
				m_eventInterstitial = e;
			}

			// Only the ready case is reported; a fetch while the zone is still loading produces no
			// callback, so callers must fetch again or wait.
			if(m_initializer && m_eventInterstitial != null && m_eventInterstitial.CallbackResult!=null && isAvailableInterstitial ()) {
				m_eventInterstitial.CallbackResult (new EventResult (EventTypes.FetchSuccess, this));
			}
			
		}
		
		public bool isAvailableInterstitial () {
			// Ready means this class started the SDK, the SDK reports itself initialized, and the
			// interstitial zone has an ad cached.
			return m_initializer && Advertisement.isInitialized && Advertisement.isReady (UnityAdsZone);
		}
		
		//VIDEOS

		public bool ShowVideo (AdvertisingEvent e = null) {
			
			if (e != null) {
				m_eventVideo = e;
			}

			if (isAvailableVideo ()) {

				// Shown in the rewarded zone, whose readiness isAvailableVideo checks.
				Advertisement.Show (UnityAdsRewardedVideoZone, new ShowOptions { pause = false, resultCallback = result => {

						// A result arriving with no stored event is dropped.
						if (m_eventVideo != null && m_eventVideo.CallbackResult!=null) {
							switch (result) {

								case ShowResult.Failed:
									m_eventVideo.CallbackResult (new EventResult (EventTypes.Failed, this));
									break;
								case ShowResult.Finished:
									m_eventVideo.CallbackResult (new EventResult (EventTypes.Finished, this));
									break;
								case ShowResult.Skipped:
									m_eventVideo.CallbackResult (new EventResult (EventTypes.Skipped, this));
									break;

							}
						}
						
					} 
				});
				
				return true;
				
			} else if(m_eventVideo != null && m_eventVideo.CallbackResult!=null) {
				m_eventVideo.CallbackResult (new EventResult (EventTypes.Failed, this));
			}
			
			return false;

		}
		
		public void FetchVideo (AdvertisingEvent e = null) {
			
			if (e != null) {
				m_eventVideo = e;
			}

			// Unlike FetchInterstitial, this does not test m_initializer itself; isAvailableVideo
			// already requires it.
			if(m_eventVideo != null && m_eventVideo.CallbackResult!=null && isAvailableVideo ()) {
				m_eventVideo.CallbackResult (new EventResult (EventTypes.FetchSuccess, this));
			}
			
		}
		
		public bool isAvailableVideo () {
			// Video readiness is judged on the rewarded zone only.
			return m_initializer && Advertisement.isInitialized && Advertisement.isReady (UnityAdsRewardedVideoZone);
		}

	}

}
