/*
 * Wraps the StartApp SDK as an interstitial provider and turns its load and display callbacks into
 * EventResult notifications. Initializate passes the ids to StartAppWrapper, calls init and,
 * unless automatic fetching is off, starts a load at once. Each ShowInterstitial or
 * FetchInterstitial that passes an event replaces the stored one, and a null argument keeps the
 * previous one. An ad becomes available in onReceiveAd and stops being available when it is
 * displayed or a load fails, so every show needs a fresh load, which adHidden starts unless
 * automatic fetching is off.
 */
using UnityEngine;
using StartApp;

namespace Plugin {
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingStartApp : SingletonDontDestroy<AdvertisingStartApp>, IAdvertising, IAdvertisingInterstitial, StartAppWrapper.AdEventListener, StartAppWrapper.AdDisplayListener {

		private int id = Advertising.STARTAPP;
		public int Id {
			get { return id; }
		}

		[Header(" * La activación del Test Mode se realiza desde la web.")]
		[Header("Configuration Advertising StartApp:")]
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
		
		public string StarteAppDeveloperId = "nnnnnnnnn";
		public string StarteAppApplicationId = "nnnnnnnnn";
		
		private bool m_available;
		private bool m_initializer;
		private bool m_finished;
		private AdvertisingEvent m_eventAdvertising;
		private AdvertisingEvent m_event;
	
		//ADVERTISING

		public bool EnabledInterstitial {
			// Shares the actived flag, so turning interstitials off also makes Initializate skip
			// the whole SDK.
			get { return actived; }
			set{ actived = value; }
		}
		
		public void Initializate (AdvertisingEvent e) {

			m_eventAdvertising = e;

			if (actived) {

				Debug.Log ("AdvertisingStartApp::Initializate()");

				StartAppWrapper.applicatonId = StarteAppApplicationId;
				StartAppWrapper.developerId = StarteAppDeveloperId;
				StartAppWrapper.init();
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
			
			if (e != null) {
				m_event = e;
			}

			// Shows only an ad already received after init; otherwise the stored event gets Failed
			// and nothing is loaded here.
			if (isAvailableInterstitial ()) {

				StartAppWrapper.showAd(this);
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
			
			// A load is only requested when no ad is waiting; when one is, the caller is told
			// FetchSuccess straight away, since no new load is started.
			if (!isAvailableInterstitial ()) {
				StartAppWrapper.loadAd(this);

			} else if(m_initializer && m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}

		}
		
		public bool isAvailableInterstitial () {
			return m_initializer && m_available;
		}
		
		//AdEventListener
		public void onReceiveAd () {
			m_available = true;
			
			// The event from Initializate hears only of received ads, while the latest request
			// event hears of every outcome.
			if(m_eventAdvertising != null && m_eventAdvertising.CallbackResult != null) {
				m_eventAdvertising.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
			if(m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}

		}
		
		public void onFailedToReceiveAd () {
			m_available = false;
			
			if (m_event != null && m_event.CallbackResult!=null) {
				m_event.CallbackResult (new EventResult (EventTypes.FetchFailed, this));
			}

		}
		
		//AdDisplayListener

		public void adHidden() {
			
			if(!disabledAutomaticFetchInterstitial){
				FetchInterstitial (null);
			}
			
			// adClicked sets m_finished before the ad is hidden, so a click yields Finished then
			// Closed, and no click yields Skipped then Closed; the flag is cleared for the next
			// ad.
			if (m_event != null && m_event.CallbackResult!=null) {
				if(!m_finished){
					m_event.CallbackResult (new EventResult (EventTypes.Skipped, this));
				}
				m_event.CallbackResult (new EventResult (EventTypes.Closed, this));
			}
			
			m_finished = false;
		}
		
		public void adDisplayed() {
			m_available = false;
			
			if (m_event != null && m_event.CallbackResult!=null) {
				m_event.CallbackResult (new EventResult (EventTypes.Opened, this));
			}
		}
		
		public void adClicked() {
			Debug.Log ("AdvertisingStartApp::adClicked() > event received");

			if (m_event != null && m_event.CallbackResult!=null) {
				m_event.CallbackResult (new EventResult (EventTypes.Finished, this));
				m_finished = true;
			}

		}

	}

}
