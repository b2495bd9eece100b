/*
 * Fills the video interface for Vungle with a provider that, as shown, never reports an ad as
 * available: ShowVideo and isAvailableVideo return false, and FetchVideo starts no load.
 * Initializate stores the event and only logs when actived, and no code here sets m_initializer.
 * Calls to ShowVideo or FetchVideo that pass an event still record it, and the four on... handlers
 * forward player callbacks to that event as EventResults.
 */
using UnityEngine;
using System;

namespace Plugin {
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingVungle : SingletonDontDestroy<AdvertisingVungle>, IAdvertising, IAdvertisingVideo {

		private int id = Advertising.VUNGLE;
		public int Id {
			get { return id; }
		}
		
		[Header("Configuration Advertising Vungle:")]
		[Header(" * La activación del Test Mode se realiza desde la web.")]
		public bool actived;
		public bool Actived {
			get { return actived; }
			set{ actived = value; }
		}
	
		public string VungleId = "xxxxxxxxxxxxxxxxxxxxxxxx";

		private bool m_initializer;
		private AdvertisingEvent m_eventAdvertising;
		private AdvertisingEvent m_event;
		
		public bool DisabledAutomaticFetchVideo {
			// Reports automatic video fetching as always off and ignores writes.
			get{ return true; }
			set{}
		}
		
		/// <summary>
		/// Alias of actived, so disabling videos disables the provider.
		/// </summary>
		public bool EnabledVideo {
			get{ return actived; }
			set{ actived = value; }
		}
		
		public void Initializate (AdvertisingEvent e){

			m_eventAdvertising = e;

			if (actived) {
				Debug.Log ("AdvertisingVungle::Initializate()");
				Debug.Log ("AdvertisingVungle DISABLED MACRO");
			}

		}
		
		public bool isInitializer () {
			return m_initializer;
		}

		public bool ShowVideo (AdvertisingEvent e = null){
			if (e != null) {
				m_event = e;
			}
			return false;
		}

		public void FetchVideo (AdvertisingEvent e = null){
			if (e != null) {
				m_event = e;
			}
		}

		public bool isAvailableVideo (){
			return false;
		}

		//Callback Delegate VungleProxy

		public void onAdStartedEvent(){
			
			if (m_event != null && m_event.CallbackResult!=null) {
				m_event.CallbackResult (new EventResult (EventTypes.Opened, this));
			}

		}
		
		public void onAdEndedEvent(){
			
			if (m_event != null && m_event.CallbackResult!=null) {
				m_event.CallbackResult (new EventResult (EventTypes.Closed, this));
			}

		}
		
		public void onCachedAdAvailableEvent(){
			
			if (m_event != null && m_event.CallbackResult!=null) {
				m_event.CallbackResult (new EventResult (EventTypes.FetchSuccess, this));
			}
		}
		
		public void onAdViewedEvent(double init,double total){
			
			if (m_event != null && m_event.CallbackResult!=null) {
				// A view counts as finished when the watched amount reaches the total; for example
				// 15 of 30 gives Skipped, and 30 of 30 gives Finished.
				if(init >= total){
					m_event.CallbackResult (new EventResult (EventTypes.Finished, this));	
				}else{
					m_event.CallbackResult (new EventResult (EventTypes.Skipped, this));	
				}
			}

		}

	}

}
