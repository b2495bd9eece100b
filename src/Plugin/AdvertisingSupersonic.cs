/*
 * Starts the Supersonic agent and its interstitial for the configured key and user when actived,
 * and runs a one-off tracking step chosen by Tracking. InitializateTracking asks
 * Tracking.IsTracking, which also stores the choice under "tracking_SS2" in PlayerPrefs. On a yes
 * it initializes first if needed, calls SupersonicWrapper.Traking and sends a request whose
 * success and failure handlers only log.
 */
using UnityEngine;
using SimpleJSON;

namespace Plugin {
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingSupersonic : SingletonDontDestroy<AdvertisingSupersonic>, IAdvertising, IAdvertisingTracking {

		private int id = Advertising.SUPERSONIC;
		public int Id {
			get { return id; }
		}
		
		[Header(" * Supersonic se activa según el WebService.")]
		[Header("Configuration Advertising Supersonic:")]
		protected bool actived;

		public string TrackingCode{
			get { return "SS2"; }
		}

		public bool Actived {
			get { return actived; }
			set{ actived = value; }
		}

		public string SupersonicUserId = "xxxxxxxxxxxxxxxxxxxxxxxx";
		public string SupersonicAppKey = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";
		
		private bool m_initializer;
		private AdvertisingEvent m_eventAdvertising;
		private AdvertisingEvent m_event;
		
		//ADVERTISING

		public void Initializate (AdvertisingEvent e) {
			
			m_eventAdvertising = e;
			
			if (actived) {

				Debug.Log ("AdvertisingSupersonic::Initializate()");
				Supersonic.Agent.start();
				Supersonic.Agent.initInterstitial(SupersonicAppKey, SupersonicUserId);
				m_initializer = true;

			}
			
		}
		
		public void InitializateTracking (Tracking tracking) {

			if(tracking.IsTracking (this)){

				if(!isInitializer ()){
					// Passing null replaces any event stored by an earlier Initializate; when
					// actived is false this starts nothing, yet the tracking steps below still
					// run.
					Initializate(null);
				}
				
				Debug.Log ("AdvertisingSupersonic::InitializateTracking()");
				SupersonicWrapper.Traking();
				
				RequestInitializateTracking request = new RequestInitializateTracking(new RequestListener(RequestSucces,RequestFailed));
				request.execute();

			}
			
		}
		
		public bool isInitializer (){
			return m_initializer;
		}
		
		//Response Web Services
		
		protected void RequestSucces(string json){
			
			Debug.Log("WebService::RequestSupersonicSucces() > "+json);
			
		}
		
		protected void RequestFailed(int code){
			Debug.Log("WebService::RequestSupersonicFailed() > http web service error : "+code);
		}
		
	}

}
