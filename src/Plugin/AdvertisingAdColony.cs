/*
 * Wraps the AdColony SDK as a video provider for one zone. Initializate configures the SDK and
 * subscribes to its events only when actived is already true. ShowVideo and FetchVideo act on
 * AdColonyZoneId, and SDK callbacks become EventResult notifications for the most recently
 * supplied AdvertisingEvent.
 */
using UnityEngine;

namespace Plugin
{
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingAdColony : SingletonDontDestroy<AdvertisingAdColony> , IAdvertising , IAdvertisingVideo
	{
		private int id = Advertising.ADCOLONY;
		public bool actived;

		public string AdColonyVersion = "version:1.0,store:google";
		public string AdColonyAppId = "appxxxxxxxxxxxxxxxxx";
		public string AdColonyZoneId = "vzxxxxxxxxxxxxxxxxxx";

		/// <summary>
		/// Set only by OnAdAvailabilityChange, and required by isAvailableVideo.
		/// </summary>
		private bool m_available = false;
		private bool m_initializer = false;
		private AdvertisingEvent m_eventAdvertising = null;
		/// <summary>
		/// Video listener. ShowVideo and FetchVideo replace it only when given a non-null event, so
		/// a call without one keeps reporting to the previous listener.
		/// </summary>
		private AdvertisingEvent m_event = null;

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

		/// <summary>
		/// Always reports true and ignores writes.
		/// </summary>
		public bool DisabledAutomaticFetchVideo {
			get {
				return true;
			}
			set {
			}
		}

		public bool EnabledVideo {
			get {
				return actived;
			}
			set {
				actived = value;
			}
		}

		public void Initializate(AdvertisingEvent e)
		{
			m_eventAdvertising = e;
			if(actived)
			{
				Debug.Log("AdvertisingAdColony::Initializate()");
				AdColony.Configure( AdColonyVersion, AdColonyAppId, new string[]{AdColonyZoneId}  );
				AdColony.OnAdAvailabilityChange += OnAdAvailabilityChange;
				AdColony.OnVideoStarted += OnVideoStarted;
				AdColony.OnVideoFinished += OnVideoFinished;
				AdColony.OnVideoFinishedWithInfo += OnVideoFinishedWithInfo;
				m_initializer = true;
			}
		}

		public bool isInitializer()
		{
			return m_initializer;
		}

		public bool ShowVideo(AdvertisingEvent e = null)
		{
			if(e != null) {
				m_event = e;
			}
			if(isAvailableVideo())
			{
				AdColony.ShowVideoAd( AdColonyZoneId);
				return true;
			}
			if(m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult(new EventResult(EventTypes.Failed,this));
			}
			return false;
		}

		public void FetchVideo(AdvertisingEvent e = null)
		{
			if(e != null) {
				m_event = e;
			}
			// Reports FetchSuccess only when a video is already available; otherwise nothing is
			// requested here, and the result arrives through OnAdAvailabilityChange.
			if(m_initializer && m_event != null && m_event.CallbackResult != null && isAvailableVideo())
			{
				m_event.CallbackResult(new EventResult(EventTypes.FetchSuccess,this));
			}
		}

		public bool isAvailableVideo() {
			return (m_initializer && m_available && AdColony.IsVideoAvailable(AdColonyZoneId));
		}

		public void OnVideoFinishedWithInfo( AdColonyAd ad_shown )
		{
			
		}

		public void OnVideoFinished( bool ad_shown )
		{
			if(m_event != null && m_event.CallbackResult != null) {
				// Each finish produces two callbacks: Finished or Failed, depending on ad_shown,
				// then always Closed.
				m_event.CallbackResult(ad_shown ? new EventResult(EventTypes.Finished,this) : new EventResult(EventTypes.Failed,this));
				m_event.CallbackResult(new EventResult(EventTypes.Closed,this));
			}
		}

		public void OnVideoStarted()
		{
			if(m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult(new EventResult(EventTypes.Opened,this));
			}
		}

		public void OnAdAvailabilityChange( bool availability, string zoneId )
		{
			// A change for another zone clears availability: availability true with a different
			// zoneId yields false and a FetchFailed notification.
			m_available = (availability && (zoneId == AdColonyZoneId));
			if(m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult(m_available ? new EventResult(EventTypes.FetchSuccess,this) : new EventResult(EventTypes.FetchFailed,this));
			}
		}
	}
}
