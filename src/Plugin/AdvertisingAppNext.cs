/*
 * Tracking-provider entry for AppNext, registered under Advertising.APPNEXT with tracking code
 * "AN2". Initializate does nothing, InitializateTracking only writes a log line, and isInitializer
 * always returns false, so the provider reports itself uninitialized whatever Actived holds.
 */
using UnityEngine;

namespace Plugin
{
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingAppNext : SingletonDontDestroy<AdvertisingAppNext> , IAdvertising , IAdvertisingTracking
	{
		private int id = Advertising.APPNEXT;

		[Header("Configuration Advertising AppNext:")]
		[Header(" * AppNext se activa según el WebService.")]
		protected bool actived;

		private bool m_initializer = false;
		private AdvertisingEvent m_eventAdvertising = null;
		private AdvertisingEvent m_event = null;

		public int Id {
			get{
				return id;
			}
		}

		public string TrackingCode {
			get{
				return "AN2";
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
			
		public void Initializate(AdvertisingEvent e)
		{
		}

		public void InitializateTracking(Tracking tracking)
		{
			Debug.Log("AdvertisingAppNext DISABLED MACRO");
		}

		public bool isInitializer()
		{
			return false;
		}
		protected void RequestSucces(string json)
		{
			// Only logs the response body it receives.
			Debug.Log("WebService::RequestAppNextSucces() > "+json);
		}

		protected void RequestFailed(int code)
		{
			Debug.Log("WebService::RequestAppNextFailed() > http web service error : "+code);
		}
	}
}
