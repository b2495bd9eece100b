/*
 * Wraps an Audience Network InterstitialAd behind the plugin's interstitial interface.
 * Initializate keeps the caller's event for load reports. When actived, it also builds the ad,
 * wires its five callbacks and, unless automatic fetching is off, starts the first load. The ad's
 * callbacks then turn SDK notifications into EventResults on the latest caller's event: load,
 * error, impression, click, and close. On close the ad also loads again.
 */
using UnityEngine;
using AudienceNetwork;

namespace Plugin {
	/// <summary>
	/// Interstitial-only Facebook Audience Network; the web service's FBID turns it on.
	/// </summary>
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingAudienceNetwork : SingletonDontDestroy<AdvertisingAudienceNetwork>, IAdvertising, IAdvertisingInterstitial {

		private int id = Advertising.FACEBOOK;
		public int Id {
			get { return id; }
		}

		[Header("Configuration Advertising AudienceNetwork:")]
		public bool actived;
		public bool Actived {
			get { return actived; }
			set{ actived = value; }
		}

		public bool disabledAutomaticFetchInterstitial = false;
		public bool DisabledAutomaticFetchInterstitial {
			get { return disabledAutomaticFetchInterstitial; }
			set { disabledAutomaticFetchInterstitial = value; }
		}

		public string AudienceNetworkPlacementId = "nnnnnnnnn_nnnnnnnnn";

		private bool m_initializer;
		private bool m_finished;
		private InterstitialAd m_interstitial;
		private AdvertisingEvent m_eventAdvertising;
		private AdvertisingEvent m_event;

		//ADVERTISING

		public bool EnabledInterstitial {
			// Shares the actived flag, so switching interstitials off switches the whole network
			// off.
			get { return actived; }
			set{ actived = value; }
		}

		public void Initializate (AdvertisingEvent e) {

			// Kept even when not actived; onLoad reports every successful load to this event.
			m_eventAdvertising = e;

			if (actived) {

				Debug.Log ("AdvertisingAudienceNetwork::Initializate()");

				m_interstitial = new InterstitialAd (AudienceNetworkPlacementId);
				m_interstitial.InterstitialAdDidLoad = onLoad;
				m_interstitial.InterstitialAdDidFailWithError = onError;
				m_interstitial.InterstitialAdWillLogImpression = onImpression;
				m_interstitial.InterstitialAdDidClick = onClick;
				m_interstitial.InterstitialAdDidClose = onClose;
				m_initializer = true;

				if(!disabledAutomaticFetchInterstitial){
					FetchInterstitial(null);
				}

			}

		}

		public bool isInitializer (){
			return m_initializer;
		}

		//INTERSTITIALS

		public bool ShowInterstitial (AdvertisingEvent e = null) {

			// A null e keeps the event of an earlier call, so results still reach the last caller
			// who gave one.
			if (e != null) {
				m_event = e;
			}

			if (isAvailableInterstitial ()) {

				m_interstitial.Show ();
				return true;

			} else if(m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult(new EventResult(EventTypes.Failed, this));
			}
			return false;
		}

		public void FetchInterstitial (AdvertisingEvent e = null) {

			if (e != null) {
				m_event = e;
			}

			// Loads only when no valid ad is loaded; an ad already loaded is reported as
			// FetchSuccess at once.
			if (!isAvailableInterstitial ()) {
				m_interstitial.LoadAd ();

			} else if(m_initializer && m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}

		}

		public bool isAvailableInterstitial () {
			// m_initializer is tested first, so the ad object is never touched before an active
			// Initializate has built it.
			return m_initializer && m_interstitial.IsValid ();
		}

		//InterstitialAd callbacks

		private void onLoad () {
			if(m_eventAdvertising != null && m_eventAdvertising.CallbackResult != null) {
				m_eventAdvertising.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
			if(m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
		}

		private void onError (string error) {
			Debug.Log ("AdvertisingAudienceNetwork::onError() > " + error);
			if (m_event != null && m_event.CallbackResult!=null) {
				m_event.CallbackResult (new EventResult (EventTypes.FetchFailed, this));
			}
		}

		private void onImpression () {
			if (m_event != null && m_event.CallbackResult!=null) {
				m_event.CallbackResult (new EventResult (EventTypes.Opened, this));
			}
		}

		/// <summary>
		/// A click counts as Finished, and it marks the ad finished only when an event was there to
		/// hear it.
		/// </summary>
		private void onClick () {
			if (m_event != null && m_event.CallbackResult!=null) {
				m_event.CallbackResult (new EventResult (EventTypes.Finished, this));
				m_finished = true;
			}
		}

		private void onClose () {

			// The next load starts before the listener hears Skipped, when no click came, and then
			// Closed. m_finished is cleared for the next showing.
			if(!disabledAutomaticFetchInterstitial){
				FetchInterstitial (null);
			}

			if (m_event != null && m_event.CallbackResult!=null) {
				if(!m_finished){
					m_event.CallbackResult (new EventResult (EventTypes.Skipped, this));
				}
				m_event.CallbackResult (new EventResult (EventTypes.Closed, this));
			}

			m_finished = false;
		}

	}

}
