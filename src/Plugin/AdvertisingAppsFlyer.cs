/*
 * Tracking-provider entry for AppsFlyer, registered under Advertising.APPSFLYER with tracking code
 * "AF2". Initializate does nothing, InitializateTracking only writes a log line, and isInitializer
 * always returns false, so the provider reports itself uninitialized whatever Actived holds.
 */
using UnityEngine;

namespace Plugin
{
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingAppsFlyer : SingletonDontDestroy<AdvertisingAppsFlyer> , IAdvertising , IAdvertisingTracking
	{
		private int id = Advertising.APPSFLYER;

		[Header("Configuration Advertising AppsFlyer:")]
		[Header(" * AppsFlyer se activa según el WebService.")]
		protected bool actived;
		public string AppsFlyerDevKey = "xxxxxxxxxxxxxxxxx";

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
				return "AF2";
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
			Debug.Log("AdvertisingAppsFlyer DISABLED MACRO");
		}

		public bool isInitializer()
		{
			return false;
		}
		protected void RequestSucces(string json)
		{
			Debug.Log("WebService::RequestAppsFlyerSucces() > "+json);
		}

		/// <summary>
		/// Only logs the HTTP status code it receives.
		/// </summary>
		protected void RequestFailed(int code)
		{
			Debug.Log("WebService::RequestAppsFlyerFailed() > http web service error : "+code);
		}
	}
}
