/*
 * Runs a set of ad-network components that sit on the same GameObject as one persistent singleton.
 * At wake it sorts them into per-format dictionaries keyed by network id. A polling coroutine
 * rebuilds those dictionaries whenever the device connects or changes network type, and asks a web
 * service for a JSON priority configuration that overrides the inspector defaults. Interstitial
 * and video shows run as coroutines that walk a priority list from a rotation offset kept in
 * PlayerPrefs, show the first available network and ask the others to fetch. Ad events reach those
 * coroutines only through shared flag fields set by the listener objects at the top of the class.
 * Each public show call replaces the single caller listener that those events are forwarded to.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Plugin.Utility;
using Facebook.MiniJSON;

namespace Plugin
{
	/// <summary>
	/// The listener fields below are instance field initializers, which C# does not let reference
	/// this, so they reach the object through the static Instance inherited from the base class.
	/// </summary>
	public class Advertising : SingletonDontDestroy<Advertising> 
	{
		//*************************** Events Advertising ***************************
		private AdvertisingEvent EventInterstitialPriority = new AdvertisingEvent() {
			CallbackResult = (EventResult e)=>
			{
				// This listener drives the priority routines: FetchSuccess and Failed only flip
				// the flags the show coroutine waits on. Skipped, Finished and Closed also end its
				// wait, and they and Opened are forwarded to the caller's m_eventShowInterstitial.
				switch(e.EventType)
				{
				case EventTypes.FetchSuccess:
					// FetchSuccess releases WaitFetchInterstitial. Until some network reports a
					// fetch, RoutineShowInterstitial stays parked there.
					Instance.FetchedInterstitial();
					break;
				case EventTypes.Failed:
					// Failed releases WaitNextInterstitial so the routine moves on to the next
					// network in its list. The caller is not told here; the routine reports Failed
					// itself only once the list is used up.
					Instance.NextInterstitial();
					break;
				case EventTypes.Opened:
					// Opened leaves the flags alone, so the routine keeps waiting until an ending
					// event or Failed arrives.
					if(Instance.m_eventShowInterstitial != null  && Instance.m_eventShowInterstitial.CallbackResult != null)
					{
						Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Opened, e.Advertising));
					}
					break;
				case EventTypes.Skipped:
					// Setting m_closeInterstitial ends WaitNextInterstitial and also makes the
					// routine stop after this ad instead of trying the next network. Finished and
					// Closed below do the same.
					Instance.m_closeInterstitial = true;
					if(Instance.m_eventShowInterstitial != null && Instance.m_eventShowInterstitial.CallbackResult != null)
					{
						Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Skipped, e.Advertising));
					}
					break;
				case EventTypes.Finished:
					Instance.m_closeInterstitial = true;
					if(Instance.m_eventShowInterstitial != null && Instance.m_eventShowInterstitial.CallbackResult != null)
					{
						Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Finished, e.Advertising));
					}
					break;
				case EventTypes.Closed:
					Instance.m_closeInterstitial = true;
					if(Instance.m_eventShowInterstitial != null && Instance.m_eventShowInterstitial.CallbackResult != null)
					{
						Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Closed, e.Advertising));
					}
					break;
				}
			}
		};

		/// <summary>
		/// Listener used only by ShowInterstitialOutAndQuit. It forwards every event to the caller
		/// and quits the application on Failed, Skipped, Finished or Closed, so any outcome except
		/// FetchSuccess and Opened ends the app. It never sets the routine's flags; the quit, not
		/// WaitNextInterstitial, ends that flow.
		/// </summary>
		private AdvertisingEvent EventInterstitialOutAndQuit = new AdvertisingEvent() {
			CallbackResult = (EventResult e)=>
			{
				switch(e.EventType)
				{
				case EventTypes.FetchSuccess:
					if(Instance.m_eventShowInterstitial != null && Instance.m_eventShowInterstitial.CallbackResult != null)
					{
						Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.FetchSuccess, e.Advertising));
					}
					break;
				case EventTypes.Failed:
					if(Instance.m_eventShowInterstitial != null && Instance.m_eventShowInterstitial.CallbackResult != null)
					{
						Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Failed, e.Advertising));
					}
					// The caller's callback runs before Application.Quit, so it still sees the
					// event.
					Application.Quit();
					break;
				case EventTypes.Opened:
					if(Instance.m_eventShowInterstitial != null && Instance.m_eventShowInterstitial.CallbackResult != null)
					{
						Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Opened, e.Advertising));
					}
					break;
				case EventTypes.Skipped:
					if(Instance.m_eventShowInterstitial != null && Instance.m_eventShowInterstitial.CallbackResult != null)
					{
						Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Skipped, e.Advertising));
					}
					Application.Quit();
					break;
				case EventTypes.Finished:
					if(Instance.m_eventShowInterstitial != null && Instance.m_eventShowInterstitial.CallbackResult != null)
					{
						Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Finished, e.Advertising));
					}
					Application.Quit();
					break;
				case EventTypes.Closed:
					if(Instance.m_eventShowInterstitial != null && Instance.m_eventShowInterstitial.CallbackResult != null)
					{
						Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Closed, e.Advertising));
					}
					Application.Quit();
					break;
				}
			}
		};

		/// <summary>
		/// Mirror of EventInterstitialPriority for video. FetchSuccess sets m_fetchedVideo and Failed
		/// releases WaitNextVideo.
		/// </summary>
		private AdvertisingEvent EventVideoPriority = new AdvertisingEvent() {
			CallbackResult = (EventResult e)=>
			{
				switch(e.EventType)
				{
				case EventTypes.FetchSuccess:
					Instance.FetchedVideo();
					break;
				case EventTypes.Failed:
					// Of all the cases here, only this one moves RoutineShowVideo on. Opened,
					// Skipped, Finished and Closed are just forwarded.
					Instance.NextVideo();
					break;
				case EventTypes.Opened:
					if(Instance.m_eventShowVideo != null && Instance.m_eventShowVideo.CallbackResult != null)
					{
						Instance.m_eventShowVideo.CallbackResult(new EventResult(EventTypes.Opened, e.Advertising));
					}
					break;
				case EventTypes.Skipped:
					if(Instance.m_eventShowVideo != null && Instance.m_eventShowVideo.CallbackResult != null)
					{
						Instance.m_eventShowVideo.CallbackResult(new EventResult(EventTypes.Skipped, e.Advertising));
					}
					break;
				case EventTypes.Finished:
					if(Instance.m_eventShowVideo != null && Instance.m_eventShowVideo.CallbackResult != null)
					{
						Instance.m_eventShowVideo.CallbackResult(new EventResult(EventTypes.Finished, e.Advertising));
					}
					break;
				case EventTypes.Closed:
					if(Instance.m_eventShowVideo != null && Instance.m_eventShowVideo.CallbackResult != null)
					{
						Instance.m_eventShowVideo.CallbackResult(new EventResult(EventTypes.Closed, e.Advertising));
					}
					break;
				}
			}
		};
		//*************************** Events Advertising ***************************

		public static readonly int OFFERWALL;
		/// <summary>
		/// Network ids used as dictionary keys and as entries of the priority lists; each
		/// component's Id has to match one of them to be picked by a list. OFFERWALL has no
		/// initializer and so is 0, which is also the default advertisingId of the public show and
		/// fetch methods.
		/// </summary>
		public static readonly int FACEBOOK = 1;
		public static readonly int HEYZAP = 2;
		public static readonly int ADMOBILE = 3;
		public static readonly int APPLOVIN = 4;
		public static readonly int UNITYADS = 5;
		public static readonly int STARTAPP = 6;
		public static readonly int ADCOLONY = 7;
		public static readonly int VUNGLE = 8;
		public static readonly int CHARTBOOST = 9;
		public static readonly int SUPERSONIC = 10;
		public static readonly int APPNEXT = 11;
		public static readonly int APPSFLYER = 12;
		public static readonly int POLLFISH = 13;
		[Header ("Configuration Advertising:")]
		public bool useWebService = true;
		/// <summary>
		/// Seconds between connectivity polls in UpdateConnectedNetwork; each poll also waits for
		/// one more end of frame.
		/// </summary>
		public float updateStateNetwork = 2.0f;

		/// <summary>
		/// Turns on the CurrentPriorityVideo offset in RoutineShowVideo; the web service can set it
		/// through CAV.
		/// </summary>
		public bool enableRotationVideo;
		[Header ("Configuration default:")]
		public bool enableOfferwall = true;
		public bool enableRotationInterstitial = true;
		public bool enableBannerGameplay = true;
		/// <summary>
		/// Every frequencyInterstitial-th call to ShowInterstitialPriority starts a show, and a
		/// value of 1 or less shows on every call. frequencyVideo below defaults to 0, so unless it
		/// is set every ShowVideoPriority call shows.
		/// </summary>
		public int frequencyInterstitial = 3;
		public int frequencyVideo;
		/// <summary>
		/// Read only by the first Initializate of a run.
		/// </summary>
		public bool showInterstitialInStart = true;
		/// <summary>
		/// The first list serves type 0 (ShowInterstitialPriority) and the second serves type 1
		/// (In, Out and OutAndQuit). The web service replaces them through PRIORIDAD and ES, and
		/// the video list through PV. Ids with no filed component are skipped at show time.
		/// </summary>
		public int[] priorityInterstital = new int[] {FACEBOOK, HEYZAP, ADMOBILE, APPLOVIN, UNITYADS, STARTAPP, ADCOLONY, VUNGLE};
		public int[] priorityInterstitalOut = new int[] {FACEBOOK, HEYZAP, APPLOVIN, UNITYADS, STARTAPP, ADCOLONY, VUNGLE};
		public int[] priorityVideo = new int[] {UNITYADS, HEYZAP, POLLFISH, APPLOVIN, ADCOLONY, VUNGLE};
		/// <summary>
		/// JSON passed straight to RequestPrioritySucces in place of a web-service reply when
		/// debugRequestPriority is on.
		/// </summary>
		[Multiline(20)]
		public string requestPriority = string.Empty;

		/// <summary>
		/// PlayerPrefs keys for the rotation offsets, so rotation carries on across sessions.
		/// </summary>
		private static readonly string ADVERTISING_CURRENT_PRIORITY_INTERSTITIAL = "Advertising_current_interstital_priority";
		private static readonly string ADVERTISING_CURRENT_PRIORITY_VIDEO = "Advertising_current_video_priority";

		/// <summary>
		/// Counters toward frequencyInterstitial and frequencyVideo. They live only in memory and
		/// restart at 0 each run.
		/// </summary>
		private int m_frequencyInterstitial;
		private int m_frequencyVideo;

		/// <summary>
		/// One stored offset serves both interstitial lists, though they can differ in length and
		/// can be replaced by the web service. Readers take it modulo the current list length, so a
		/// value saved against a longer list still gives a valid index. The setter saves at once.
		/// </summary>
		public static int CurrentPriorityInterstitial
		{
			set
			{
				PlayerPrefs.SetInt(ADVERTISING_CURRENT_PRIORITY_INTERSTITIAL, value);
				PlayerPrefs.Save();
			}
			
			get
			{
				// The first read stores 0, so the key exists from then on.
				if (!PlayerPrefs.HasKey(ADVERTISING_CURRENT_PRIORITY_INTERSTITIAL)) 
				{
					PlayerPrefs.SetInt(ADVERTISING_CURRENT_PRIORITY_INTERSTITIAL, 0);
					PlayerPrefs.Save();
				}
				
				return PlayerPrefs.GetInt(ADVERTISING_CURRENT_PRIORITY_INTERSTITIAL);
			}
		}

		public static int CurrentPriorityVideo
		{
			set
			{
				PlayerPrefs.SetInt(ADVERTISING_CURRENT_PRIORITY_VIDEO, value);
				PlayerPrefs.Save();
			}
			
			get
			{
				if (!PlayerPrefs.HasKey(ADVERTISING_CURRENT_PRIORITY_VIDEO)) 
				{
					PlayerPrefs.SetInt(ADVERTISING_CURRENT_PRIORITY_VIDEO, 0);
					PlayerPrefs.Save();
				}
				
				return PlayerPrefs.GetInt(ADVERTISING_CURRENT_PRIORITY_VIDEO);
			}
		}

		/// <summary>
		/// Last polled state. Each new poll compares against it to detect a connect, a change of
		/// type or a disconnect.
		/// </summary>
		private int m_connectionType;
		private bool m_connection = false;
		/// <summary>
		/// Set at the end of the first Initializate and never cleared, which limits the start
		/// interstitial to one per run.
		/// </summary>
		private bool m_initializate = false;
		/// <summary>
		/// True once a reply containing PRIORIDAD has been parsed. It is cleared on disconnect and
		/// on a failed parse, so the next connect asks again.
		/// </summary>
		private bool m_request = false;

		/// <summary>
		/// Created on the first Initializate that runs with the web service on;
		/// UpdateConnectedNetwork calls its execute.
		/// </summary>
		private RequestPriority m_requestPriority;
		//Advertising
		private Dictionary<int, IAdvertising> m_advertisings;
		/// <summary>
		/// Each Initializate rebuilds these maps from scratch, keyed by component Id. The
		/// interstitial and video maps take only components that report themselves initialized at
		/// that moment.
		/// </summary>
		private Dictionary<int, IAdvertisingVideo> m_advertisingsVideo;
		private Dictionary<int, IAdvertisingInterstitial> m_advertisingsInterstitial;
		private Dictionary<int, IAdvertisingBanner> m_advertisingsBanner;
		private Dictionary<int, IAdvertisingTracking> m_advertisingsTracking;

		/// <summary>
		/// Caller listener for the latest show request. Each ShowInterstitial* call overwrites it,
		/// even when the frequency counter starts no show, so a routine already running forwards
		/// its events to the newest caller.
		/// </summary>
		private AdvertisingEvent m_eventShowInterstitial;
		private AdvertisingEvent m_eventShowVideo;

		public Dictionary<int, IAdvertising> Advertisings
		{
			get{ return m_advertisings; }
		}
		public Dictionary<int, IAdvertisingVideo> AdvertisingsVideo
		{
			get{ return m_advertisingsVideo; }
		}
		public Dictionary<int, IAdvertisingInterstitial> AdvertisingInterstitial
		{
			get{ return m_advertisingsInterstitial; }
		}
		public Dictionary<int, IAdvertisingBanner> AdvertisingBanner
		{
			get{ return m_advertisingsBanner; }
		}
		public Dictionary<int, IAdvertisingTracking> AdvertisingTracking
		{
			get{ return m_advertisingsTracking; }
		}
		/// <summary>
		/// Set by CancelInterstitial and consumed by the next RoutineShowInterstitial that gets
		/// past its fetch wait.
		/// </summary>
		private bool m_cancel = false;
		/// <summary>
		/// Set once the priority request answers, whatever the outcome. Every interstitial show
		/// waits on it while useWebService is on.
		/// </summary>
		private bool m_waitWebService = false;
		/// <summary>
		/// Set by the first FetchSuccess and never cleared in this class, so after that
		/// WaitFetchInterstitial returns at once.
		/// </summary>
		private bool m_fetchedInterstitial = false;
		/// <summary>
		/// Set by a Failed event and consumed by WaitNextInterstitial.
		/// </summary>
		private bool m_nextInterstitial = false;
		private bool m_closeInterstitial = false;
		/// <summary>
		/// True only while a routine is parked in WaitFetchInterstitial; at any other time
		/// CancelInterstitial does nothing.
		/// </summary>
		private bool m_isWaitFetchInterstitial = false;

		private bool m_fetchedVideo = false;
		private bool m_nextVideo = false;

		[Header ("Configuration debug:")]
		public bool debugRequestPriority = false;

		//*************************** Override ***************************
		//Awake is called when the script instance is being loaded.
		public override void Awake()
		{
			// Keeps the base class's Awake work, which this override would otherwise replace,
			// before the services are set up.
			base.Awake();
			//Inicializa todos los servicios de publicidad.
			Initializate();
		}
		
		// Use this for initialization
		void Start () 
		{
			//Actualiza el funcionamiento de la conexion.
			StartCoroutine(UpdateConnectedNetwork());
		}
		//*************************** Override ***************************

		//************************* Events C# Delegates *************************
		public static System.Action OnNetworkConnected;
		/// <summary>
		/// UpdateConnectedNetwork raises OnNetworkConnected on the poll where it sees a connect or
		/// a type change, and OnNetworkDisconnected on the poll where it sees a disconnect. Both
		/// are static, so subscriptions are not tied to an instance.
		/// </summary>
		public static System.Action OnNetworkDisconnected;
		//************************* Events C# Delegates *************************

		//*************************** Public Methods ***************************
		protected void Initializate()
		{
			// Called from Awake and again on every connect or network-type change, so it has to be
			// repeatable. Each dictionary is rebuilt, while the request object and the start
			// interstitial are guarded so they happen once.
			Debug.Log("Advertising::Initializate()");
			//Configuracion de los Servicios de Publicidad.
			//Advertising Dictionary
			m_advertisings = new Dictionary<int, IAdvertising>();
			// GetComponents only finds components on this GameObject, so the networks must sit
			// beside this script.
			IAdvertising[] advertisings = GetComponents<IAdvertising>();
			foreach(IAdvertising advertising in advertisings)
			{
				// The call is skipped for components already initialized; they are filed again all
				// the same.
				if(advertising.Actived && !advertising.isInitializer())
				{
					advertising.Initializate(EventInterstitialPriority);
				}
				if(advertising.Actived && advertising.isInitializer())
				{
					// Add throws on a repeated Id, so each component on the object needs its own
					// Id.
					m_advertisings.Add(advertising.Id, advertising);
				}
			}
			//Advertising Interstitial Dictionary
			m_advertisingsInterstitial = new Dictionary<int, IAdvertisingInterstitial>();
			IAdvertisingInterstitial[] advertisingsInterstitial = GetComponents<IAdvertisingInterstitial>();
			foreach(IAdvertisingInterstitial advertising in advertisingsInterstitial)
			{
				// A component whose initialization finishes later misses this pass. It is filed by
				// the Initializate that the next connect triggers.
				if(advertising.Actived && advertising.EnabledInterstitial && advertising.isInitializer())
				{
					m_advertisingsInterstitial.Add(advertising.Id, advertising);
				}
			}
			//Advertising Video Dictionary
			m_advertisingsVideo = new Dictionary<int, IAdvertisingVideo>();
			IAdvertisingVideo[] advertisingsVideo = GetComponents<IAdvertisingVideo>();
			foreach(IAdvertisingVideo advertising in advertisingsVideo)
			{
				if(advertising.Actived && advertising.EnabledVideo && advertising.isInitializer())
				{
					m_advertisingsVideo.Add(advertising.Id, advertising);
				}
			}
			//Advertising Banner Dictionary
			m_advertisingsBanner = new Dictionary<int, IAdvertisingBanner>();
			IAdvertisingBanner[] advertisingBanner = GetComponents<IAdvertisingBanner>();
			foreach(IAdvertisingBanner advertising in advertisingBanner)
			{
				// Banners need no isInitializer check here; each banner call checks readiness
				// through isConfigurateBanner instead.
				if(advertising.Actived && advertising.EnabledBanner)
				{
					m_advertisingsBanner.Add(advertising.Id, advertising);
				}
			}
			//Advertising Tracking Dictionary
			m_advertisingsTracking = new Dictionary<int, IAdvertisingTracking>();
			IAdvertisingTracking[] advertisingsTracking = GetComponents<IAdvertisingTracking>();
			foreach(IAdvertisingTracking advertising in advertisingsTracking)
			{
				// Every tracking component is filed, active or not. RequestPrioritySucces or
				// Tracking switches Actived on later.
				m_advertisingsTracking.Add(advertising.Id, advertising);
			}

			if(!debugRequestPriority)
			{
				if(useWebService && m_requestPriority == null)
				{
					// Only built here. The request goes out from UpdateConnectedNetwork once a
					// connection is seen.
					m_requestPriority = new RequestPriority(WebService.VERSION, new RequestListener(new RequestListenerSucces(RequestPrioritySucces), new RequestListenerFailure(RequestPriorityFailed)));
				}
			}
			//Test
			if(debugRequestPriority)
			{
				// Parses synchronously, so m_waitWebService is already set before the start
				// interstitial below waits on it.
				RequestPrioritySucces(requestPriority);
			}
			//Test

			//Muestra un Interstitial de inicio.
			if(showInterstitialInStart && !m_initializate)
			{
				// Runs the start interstitial once, using the type 1 list. The coroutine waits for
				// the web service and for a first fetch.
				ShowInterstitialIn();
			}

			//Marca el servicio como inicializado.
			m_initializate = true;
		}
		
		/// <summary>
		/// Called on each connect before the priority request goes out, so ads can load while the
		/// reply is pending. Networks with an ad already available are left alone.
		/// </summary>
		protected void AutomaticAllFetch()
		{
			//Interstitial
			foreach(KeyValuePair<int, IAdvertisingInterstitial> advertising in m_advertisingsInterstitial)
			{
				if(!advertising.Value.isAvailableInterstitial())
				{
					advertising.Value.FetchInterstitial(null);
				}
			}
			//Video
			foreach(KeyValuePair<int, IAdvertisingVideo> advertisingVideo in m_advertisingsVideo)
			{
				if(!advertisingVideo.Value.isAvailableVideo())
				{
					advertisingVideo.Value.FetchVideo(null);
				}
			}
		}

		//Request Priority Web Services
		protected void RequestPrioritySucces(string json)
		{
			// Overrides inspector settings from the first object in the reply's PRIORIDAD array.
			// Keys that are missing or null keep their current values.
			Debug.Log("Advertising::RequestPrioritySucces() > " + json);
			try
			{
				// A reply that is not a JSON object gives null here, and the next line then
				// throws. That error, an integer field sent as text, or a bad entry in a list all
				// land in the catch. Settings applied before the error stay in place, and
				// m_request stays false so the next connect asks again.
				Dictionary<string, System.Object> deserialized = Json.Deserialize(json) as Dictionary<string, object>;
				//Lista de Prioridades de interstitial.
				if(deserialized.ContainsKey("PRIORIDAD"))
				{
					List<System.Object> listPriority = deserialized["PRIORIDAD"] as List<System.Object>;
					if(listPriority.Count > 0)
					{
						Dictionary<string, System.Object> priority = listPriority[0] as Dictionary<string, System.Object>;
						if(priority.ContainsKey("OC") && priority["OC"] != null)
							frequencyInterstitial = (int)((long)priority["OC"]);
						if(priority.ContainsKey("OW") && priority["OW"] != null)
							enableOfferwall = (((long)priority["OW"]) == 0) ? false : true;
						if(priority.ContainsKey("CA") && priority["CA"] != null)
							enableRotationInterstitial = (((long)priority["CA"]) == 0) ? false : true;
						if(priority.ContainsKey("CAV") && priority["CAV"] != null)
							enableRotationVideo = (((long)priority["CAV"]) == 0) ? false : true;
						if(priority.ContainsKey("PRIORIDAD") && priority["PRIORIDAD"] != null)
							priorityInterstital = Array.ConvertAll(((string)priority["PRIORIDAD"]).Split(','), (s) => int.Parse(s));
						if(priority.ContainsKey("ES") && priority["ES"] != null)
							priorityInterstitalOut = Array.ConvertAll(((string)priority["ES"]).Split(','), (s) => int.Parse(s));
						if(priority.ContainsKey("PV") && priority["PV"] != null)
							priorityVideo = Array.ConvertAll(((string)priority["PV"]).Split(','), (s) => int.Parse(s));
						if(priority.ContainsKey("BGV") && priority["BGV"] != null)
							enableBannerGameplay = (((long)priority["BGV"]) == 0) ? false : true;

						//Configuracion de los tracking.
						if(WebService.VERSION == 2)
						{
							// Each tracking component looks up its own TrackingCode key. The value
							// may be a string or a number. A value of "0", or one of neither type
							// (which keeps the default "0"), leaves the component untouched.
							foreach(KeyValuePair<int, IAdvertisingTracking> advertising in m_advertisingsTracking)
							{									
								if(priority.ContainsKey(advertising.Value.TrackingCode) && priority[advertising.Value.TrackingCode] != null)
								{
									Tracking tracking = new Tracking();
									string value = "0";
									try
									{
										value = (string) priority[advertising.Value.TrackingCode];
									}
									catch(InvalidCastException)
									{
										try{ value = ((long) priority[advertising.Value.TrackingCode]).ToString(); }
										catch(InvalidCastException){}
									}
									if(value == "0")
									continue;
									if(priority.ContainsKey("BV") && priority["BV"] != null)
										tracking.build = (int)((long)priority["BV"]);
									// Worked cases: "1" gives force true and no values; "2" gives
									// force false and no values; "0.5,2" gives force false and
									// values {0.5, 2}. The values are parsed with the invariant
									// culture, so the dot is the decimal separator whatever the
									// device locale.
									tracking.force = (value.Length == 1) ? (((value == "1") ? true : false)) : false;
									if(value.Length > 1)
										tracking.values = Array.ConvertAll(value.Split(','), (s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
									advertising.Value.Actived = true;
									advertising.Value.InitializateTracking(tracking);
								}
							}
						}
						//Configuracio  para el ID Facebook Audience.
						if(priority.ContainsKey("FBID") && priority["FBID"] != null && (string)priority["FBID"] != string.Empty)
						{
							// A non-empty FBID activates the Audience Network singleton with that
							// placement and initializes it with the priority listener. The indexer
							// below replaces an existing entry, unlike Add, so repeated replies
							// don't throw.
							AdvertisingAudienceNetwork.Instance.Actived = true;
							AdvertisingAudienceNetwork.Instance.AudienceNetworkPlacementId = (string) priority["FBID"];
							AdvertisingAudienceNetwork.Instance.EnabledInterstitial = true;
							AdvertisingAudienceNetwork.Instance.Initializate(EventInterstitialPriority);
							if(AdvertisingAudienceNetwork.Instance.Actived && 
							   AdvertisingAudienceNetwork.Instance.EnabledInterstitial && 
							   AdvertisingAudienceNetwork.Instance.isInitializer())
							{
								m_advertisingsInterstitial[AdvertisingAudienceNetwork.Instance.Id] = AdvertisingAudienceNetwork.Instance;
							}
						}
					}
					// Set even when the PRIORIDAD array is empty, which also counts as a good
					// reply.
					m_request = true;
					m_waitWebService = true;
				}
				else
				{
					// A reply without PRIORIDAD keeps the defaults but leaves m_request false, so
					// the next connect asks again.
					m_request = false;
					m_waitWebService = true;
				}
			}
			catch(System.Exception ex)
			{
				// The exception is logged only in debug mode; otherwise the failure is silent.
				if(debugRequestPriority)
				Debug.LogException(ex);
				m_request = false;
				m_waitWebService = true;
			}
		}
		
		/// <summary>
		/// Releases the waiting shows with the default settings; a reconnect asks again.
		/// </summary>
		protected void RequestPriorityFailed(int code)
		{
			Debug.Log("Advertising Request http web service error : "+ code);
			m_waitWebService = true;
		}


		//Show mobile in start/out of the app video.
		public void ShowInterstitialIn(AdvertisingEvent events = null)
		{
				// ShowInterstitialIn and ShowInterstitialOut do the same thing: they use the type
				// 1 list with the priority listener and start at once, with no frequency counting.
				Debug.Log("ShowInterstitialIn");
				m_eventShowInterstitial = events;
				StartCoroutine(RoutineShowInterstitial(EventInterstitialPriority, 1));
		
		}
		
		public void ShowInterstitialOut(AdvertisingEvent events = null)
		{
			Debug.Log("ShowInterstitialOut");
			m_eventShowInterstitial = events;
			StartCoroutine(RoutineShowInterstitial(EventInterstitialPriority, 1));
		}
		
		public void ShowInterstitialOutAndQuit(AdvertisingEvent events = null)
		{
			Debug.Log("ShowInterstitialOutAndQuit");
			m_eventShowInterstitial = events;
			// Offline there is nothing to show, so the app quits straight away and the caller's
			// listener is never called.
			if(isConnectedNetwork())
			{
				StartCoroutine(RoutineShowInterstitial(EventInterstitialOutAndQuit, 1));
			}
			else
			{
				Application.Quit();
			}
		}
		//Muestra la publicidad Interstitial por prioridad de que Publicidad.
		public void ShowInterstitialPriority(AdvertisingEvent events = null)
		{
			Debug.Log("ShowInterstitialPriority");
			m_eventShowInterstitial = events;
					// Example with frequencyInterstitial 3: calls one and two only log the count,
					// and call three starts the routine and resets the counter to 0.
					m_frequencyInterstitial ++;
					if(m_frequencyInterstitial >= frequencyInterstitial)
					{
						StartCoroutine(RoutineShowInterstitial(EventInterstitialPriority, 0));
						m_frequencyInterstitial = 0;
					}
					else
					{
						Debug.Log("Advertising::Show() > '" + m_frequencyInterstitial + "'");
					}
		}

		//Cancelar el Interstitial
		//un posible API para no mostrar el interstitual una vez existe el fecth.
		public void CancelInterstitial()
		{
			// A cancel that arrives during the web-service wait or during a show is ignored.
			if(!m_isWaitFetchInterstitial)
			return;
			
			m_cancel = true;
			// Raising the fetched flag frees the parked routine so it can see m_cancel. It also
			// marks interstitials as fetched for good, so later shows no longer wait for a fetch.
			FetchedInterstitial();
		}

		private IEnumerator RoutineShowInterstitial(AdvertisingEvent listener, int type)
		{
			// Order matters here: the web-service reply may replace the priority lists and the
			// rotation switch, so the list is chosen only after both waits.
			yield return StartCoroutine(WaitWebService());
			//Espera a que se haga el fecth del interstitial
			yield return StartCoroutine(WaitFetchInterstitial());
			//Lista de Publicidad Devidad en Publicdad Interstitial y Publicidad Interstitial Out.
			int[] list = null;
			// This class only ever passes 0 or 1.
			if(type == 0)
			{
				list = priorityInterstital;
			}
			else if(type == 1)
			{
				list = priorityInterstitalOut;
			}

			//Si la llamada es una cancelacion del interstitial.
			if(m_cancel)
			{
				Debug.Log("Cancel ShowInterstitial");
				// A cancel skips the whole list, including the Failed report and the quit of the
				// OutAndQuit flow.
				m_cancel = false;
			}
			else
			{
				//Recorre la lista de la prioridad del interstitual.
				for (int i = 0; i < list.Length; ++i) 
				{
					//Rotacion Enabled/Disabled
					int index = (enableRotationInterstitial) ? ((i + CurrentPriorityInterstitial) % list.Length) : i;
					// The rotation offset shifts the starting point and wraps around. With 8
					// entries and an offset of 3, i = 0..7 visits indices 3,4,5,6,7,0,1,2.
					Debug.Log("RoutineShowInterstital::Select() >> " + list[index]);
					//Si soporta Interstitial
					if(isSupportInterstitial(list[index]))
					{
						//Si Esta disponible el Interstitial.
						if(isAvailableInterstitial(list[index]))
						{
							//Rotacion Enabled/Disabled
							if(enableRotationInterstitial)
							{
								// The offset moves by one per ad shown, not to the index that was
								// shown. With offset 3, index 3 unavailable and index 4 shown, the
								// offset becomes 4, so the next show starts at 4.
								CurrentPriorityInterstitial = (CurrentPriorityInterstitial + 1) % list.Length;
							}
							//Imprime Interstitial
							Debug.Log("RoutineShowInterstital::ShowInterstitial() >> " + list[index]);
							// Both flags are cleared just before the show so that leftover events
							// from an earlier ad cannot end this wait early.
							m_nextInterstitial = m_closeInterstitial = false;
							ShowInterstitial(listener, list[index]);
						}
						//Solicita el Interstitial.
						else
						{
							Debug.Log("RoutineShowInterstital::FetchInterstitial() >> " + list[index]);
							// Unavailable networks are asked to fetch and skipped without waiting,
							// so they may be ready for a later show.
							FetchInterstitial(null, list[index]);
							continue;
						}
					}
					//En caso de que el id del interstitial no es soportado.
					else
					{
						Debug.Log("RoutineShowInterstital::NotSupport() >> " + list[index]);
						continue;
					}
					//Espera a que se llame el call back de cerrado del interstitial para siguiente interstitial.
					yield return StartCoroutine(WaitNextInterstitial());
					// A shown ad that ended leaves nothing more to show.
					if(m_closeInterstitial)
					yield break;
				}
				//Si no hay ninguna imprecion de interstitial.
				if(m_eventShowInterstitial != null && m_eventShowInterstitial.CallbackResult != null)
				{
					// Reached when every entry was unsupported, unavailable or failed after
					// showing.
					m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Failed, null));
				}
				// Compares listener references, so only the OutAndQuit flow quits when nothing
				// could be shown.
				if(listener == EventInterstitialOutAndQuit)
				{
					Application.Quit();
				}
			}
		}

		private IEnumerator WaitWebService()
		{
			// With the web service off this returns at once. Otherwise it checks once per frame
			// until a reply or a failure sets the flag.
			while(useWebService && !m_waitWebService)
			{
				yield return 0;
			}
		}
		
		private IEnumerator WaitNextInterstitial()
		{
			// Returns on Failed (next) or on an ending event (close). Only the next flag is
			// consumed; the close flag is left for the caller to test.
			while(!m_nextInterstitial && !m_closeInterstitial)
			{
				yield return 0;
			}
			m_nextInterstitial = false;
		}
		
		private IEnumerator WaitFetchInterstitial()
		{
			m_isWaitFetchInterstitial = true;
			while(!m_fetchedInterstitial)
			{
				yield return 0;
			}
			m_isWaitFetchInterstitial = false;
		}
		
		private void NextInterstitial()
		{
			m_nextInterstitial = true;
		}
		
		private void FetchedInterstitial()
		{
			m_fetchedInterstitial = true;
		}

		private IEnumerator WaitNextVideo()
		{
			while(!m_nextVideo)
			{
				yield return 0;
			}
			m_nextVideo = false;
		}
		
		private void NextVideo()
		{
			m_nextVideo = true;
		}
		
		private void FetchedVideo()
		{
			m_fetchedVideo = true;
		}

		//Muestra la publicidad Video por prioridad de que Publicidad.
		public void ShowVideoPriority(AdvertisingEvent events = null)
		{
			m_eventShowVideo = events;
			// Counts the same way as ShowInterstitialPriority.
			m_frequencyVideo ++;

			if(m_frequencyVideo >= frequencyVideo)
			{
				StartCoroutine(RoutineShowVideo(EventVideoPriority, priorityVideo));
				m_frequencyVideo = 0;
			}
			else
			{
				Debug.Log("Advertising::ShowVideoPriority() > '" + m_frequencyVideo + "'");
			}
		}

		
		/// <summary>
		/// Unlike the interstitial routine, this waits for neither the web service nor a first
		/// fetch, and it takes its list as an argument.
		/// </summary>
		private IEnumerator RoutineShowVideo(AdvertisingEvent listener, int[] list)
		{			
			//Recorre la lista de la prioridad del video.
			for (int i = 0; i < list.Length; ++i) 
			{
				//Rotacion Enabled/Disabled
				int index = (enableRotationVideo) ? ((i + CurrentPriorityVideo) % list.Length) : i;
				
				// Same wrapping as the interstitial rotation, driven by CurrentPriorityVideo. The
				// logs print the list index, not the network id.
				Debug.Log("RoutineShowVideo::ShowVideo >> " + index);
				//Si soporta Video
				if(isSupportVideo(list[index]))
				{
					//Si Esta disponible el Video.
					if(isAvailableVideo(list[index]))
					{
						//Rotacion Enabled/Disabled
						if(enableRotationVideo)
						{
							// The offset advances before ShowVideo runs, so it moves even when the
							// show returns false.
							CurrentPriorityVideo = (CurrentPriorityVideo + 1) % list.Length;
						}
						//Imprime Video
						Debug.Log("  ShowVideo >> " + index);
						// A false result means nothing was shown, so the loop tries the next entry
						// without waiting.
						if(!ShowVideo(listener, list[index]))
						{
							continue;
						}
					}
					//Solicita el Video.
					else
					{
						Debug.Log("  FetchInterstitial >> " + index);
						FetchVideo(null, list[index]);
						continue;
					}
				}
				//En caso de que el id del video no es soportado.
				else
				{
					continue;
				}
				//Espera a que se llame el call back de cerrado del video para siguiente video.
				yield return StartCoroutine(WaitNextVideo());
			}
			//Si no hay ninguna imprecion de video.
			if(m_eventShowVideo != null && m_eventShowVideo.CallbackResult != null)
			{
				m_eventShowVideo.CallbackResult(new EventResult(EventTypes.Failed, null));
			}
		}

		//Muestra Interstitial
		public void ShowInterstitial(AdvertisingEvent events = null, int advertisingId = 0)
		{
			Debug.Log("Advertising::ShowInterstitial() > '" + advertisingId + "'");
			if(isConnectedNetwork())
			{
				if(isSupportInterstitial(advertisingId))
				{
					// isSupportInterstitial has confirmed the key, so this indexer cannot throw.
					IAdvertisingInterstitial advertisingInterstitial = m_advertisingsInterstitial[advertisingId];
					if(advertisingInterstitial.isInitializer())
					{
						advertisingInterstitial.ShowInterstitial(events);
					}
					else
					{
						Debug.Log("Advertising::ShowInterstitial() > Not available advertising '" + advertisingId + "'");
						// Components are filed only when initialized, so this branch runs only if
						// a component later reports otherwise.
						if(!advertisingInterstitial.DisabledAutomaticFetchInterstitial)
						{
							advertisingInterstitial.FetchInterstitial(events);
						}
					}
				}
				else
				{
					Debug.Log("Advertising::ShowInterstitial() > Not support interstitial '" + advertisingId + "'");
				}
			}
			else
			{
				Debug.Log("Advertising::ShowInterstitial() > Disconnect Network.");
			}
		}

		//Hace el FecthInterstitial
		public void FetchInterstitial(AdvertisingEvent events = null, int advertisingId = 0)
		{
			Debug.Log("Advertising::FetchInterstitial() > '" + advertisingId + "'");
			// Unlike FetchVideo, this does not skip networks that already have an ad available.
			if(isConnectedNetwork())
			{
				if(isSupportInterstitial(advertisingId))
				{
					IAdvertisingInterstitial advertisingInterstitial = m_advertisingsInterstitial[advertisingId];
					if(advertisingInterstitial.isInitializer())
					{
						advertisingInterstitial.FetchInterstitial(events);
					}
				}
				else
				{
					Debug.Log("Advertising::FetchInterstitial() > Not support interstitial '" + advertisingId + "'");
				}
			}
			else
			{
				Debug.Log("Advertising::FetchInterstitial() > Disconnect Network.");
			}
		}

		//Muestra Video
		public bool ShowVideo(AdvertisingEvent events = null, int advertisingId = 0)
		{
			Debug.Log("Advertising::ShowVideo() > '" + advertisingId + "'");
			if(isConnectedNetwork())
			{
				if(isSupportVideo(advertisingId))
				{
					IAdvertisingVideo advertisingVideo = m_advertisingsVideo[advertisingId];
					if(advertisingVideo.isInitializer())
					{
						// Returns the component's own result. Every other path returns false,
						// including the one that starts a fetch instead.
						return advertisingVideo.ShowVideo(events);
					}
					else
					{
						Debug.Log("Advertising::ShowVideo() > Not available advertising '" + advertisingId + "'");
						if(!advertisingVideo.DisabledAutomaticFetchVideo)
						{
							advertisingVideo.FetchVideo(events);
						}
					}
				}
				else
				{
					Debug.Log("Advertising::ShowVideo() > Not support video '" + advertisingId + "'");
				}
			}
			else
			{
				Debug.Log("Advertising::ShowVideo() > Disconnect Network.");
			}
			return false;
		}

		//Hace el FecthVideo
		public void FetchVideo(AdvertisingEvent events = null, int advertisingId = 0)
		{
			Debug.Log("Advertising::FetchVideo() > '" + advertisingId + "'");
			if(isConnectedNetwork())
			{
				if(isSupportVideo(advertisingId))
				{
					IAdvertisingVideo advertisingVideo = m_advertisingsVideo[advertisingId];
					if(advertisingVideo.isInitializer())
					{
						if(!advertisingVideo.isAvailableVideo())
						advertisingVideo.FetchVideo(events);
					}
				}
				else
				{
					Debug.Log("Advertising::FetchVideo() > Not support video '" + advertisingId + "'");
				}
			}
			else
			{
				Debug.Log("Advertising::FetchVideo() > Disconnect Network.");
			}
		}

		//Si el banner esta configurado.
		public bool isConfigurateBanner(int advertisingId)
		{
			// No connectivity check here; returns false for ids with no banner component.
			if(isSupportBanner(advertisingId))
			{
				IAdvertisingBanner advertisingBanner = m_advertisingsBanner[advertisingId];
				return advertisingBanner.isConfigurateBanner();
			}
			return false;
		}

		//Configura el banner.
		public bool ConfigurateBanner(int advertisingId, AdvertisingEvent events = null)
		{
			Debug.Log("Advertising::ConfigurateBanner() > '" + advertisingId + "'");
			// Configuring does not require a connection.
			if(isSupportBanner(advertisingId))
			{
				IAdvertisingBanner advertisingBanner = m_advertisingsBanner[advertisingId];
				return advertisingBanner.ConfigurateBanner(events);
			}
			else
			{
				Debug.Log("Advertising::ShowBanner() > Not support banner '" + advertisingId + "'");
			}
			return false;
		}

		//Hace el FecthBanner
		public void FetchBanner(int advertisingId = 0)
		{
			Debug.Log("Advertising::FetchBanner() > '" + advertisingId + "'");
			if(isConnectedNetwork())
			{
				if(isSupportBanner(advertisingId))
				{
					IAdvertisingBanner advertisingBanner = m_advertisingsBanner[advertisingId];
					// Unconfigured banners are not fetched here, unlike the fallback in
					// ShowBanner.
					if(advertisingBanner.isConfigurateBanner())
					{
						if(!advertisingBanner.isAvailableBanner())
						advertisingBanner.FetchBanner();
					}
				}
				else
				{
					Debug.Log("Advertising::FetchBanner() > Not support banner '" + advertisingId + "'");
				}
			}
			else
			{
				Debug.Log("Advertising::FetchBanner() > Disconnect Network.");
			}
		}

		//Muestra Banner
		public void ShowBanner(int advertisingId = 0)
		{
			Debug.Log("Advertising::ShowBanner() > '" + advertisingId + "'");
			if(isConnectedNetwork())
			{
				if(isSupportBanner(advertisingId))
				{
					IAdvertisingBanner advertisingBanner = m_advertisingsBanner[advertisingId];
					//Show
					if(advertisingBanner.isConfigurateBanner() && advertisingBanner.isAvailableBanner())
					{
						advertisingBanner.ShowBanner();
					}
					//Fech
					else
					{
						Debug.Log("Advertising::ShowBanner() > Not available advertising '" + advertisingId + "'");
						// This fallback fetch runs even when the banner is not configured.
						if(!advertisingBanner.DisabledAutomaticFetchBanner)
						{
							advertisingBanner.FetchBanner();
						}
					}
				}
				else
				{
					Debug.Log("Advertising::ShowBanner() > Not support banner '" + advertisingId + "'");
				}
			}
			else
			{
				Debug.Log("Advertising::ShowBanner() > Disconnect Network.");
			}
		}

		//Oculta Banner
		public void HideBanner(int advertisingId = 0)
		{
			// No connectivity check, so a banner can be hidden while offline.
			if(isSupportBanner(advertisingId))
			{
				IAdvertisingBanner advertisingBanner = m_advertisingsBanner[advertisingId];
				if(advertisingBanner.isConfigurateBanner())
				{
					advertisingBanner.HideBanner();
				}
				else
				{
					Debug.Log("Advertising::ShowBanner() > Not support banner '" + advertisingId + "'");
				}
			}
			else
			{
				Debug.Log("Advertising::ShowBanner() > Not support banner '" + advertisingId + "'");
			}
		}
		
		//Envia Tracking.
		public void Tracking(Tracking tracking, int advertisingId = 0)
		{
			if(isConnectedNetwork())
			{
				// Does nothing and reports nothing when offline or when no tracking component has
				// that id.
				if(isSupportTracking(advertisingId))
				{
					IAdvertisingTracking advertisingTracking = m_advertisingsTracking[advertisingId];
					advertisingTracking.Actived = true;
					advertisingTracking.InitializateTracking(tracking);
				}
			}
		}

		//*************************** Public Methods ***************************

		//*************************** Implementation Methods ***************************
		//Si soporta Intertistial
		public bool isSupportInterstitial(int advertisingId)
		{
			// Returns false rather than throwing when Initializate has not built the dictionary
			// yet, and for negative ids. The other isSupport checks follow the same rule.
			if(m_advertisingsInterstitial != null && advertisingId >= 0)
				return m_advertisingsInterstitial.ContainsKey(advertisingId);
			return false;
		}
		
		//Si soporta Video
		public bool isSupportVideo(int advertisingId)
		{
			if(m_advertisingsVideo != null && advertisingId >= 0)
				return m_advertisingsVideo.ContainsKey(advertisingId);
			return false;
		}
		
		//Si soporta Banner.
		public bool isSupportBanner(int advertisingId)
		{
			if(m_advertisingsBanner != null && advertisingId >= 0)
				return m_advertisingsBanner.ContainsKey(advertisingId);
			return false;
		}

		//Si soporta Tracking
		public bool isSupportTracking(int advertisingId)
		{
			if(m_advertisingsTracking != null && advertisingId >= 0)
				return m_advertisingsTracking.ContainsKey(advertisingId);
			return false;
		}

		//Si el Interstitial esta disponible
		public bool isAvailableInterstitial(int advertisingId)
		{
			if(isSupportInterstitial(advertisingId))
				return m_advertisingsInterstitial[advertisingId].isAvailableInterstitial();
			return false;
		}
		/// <summary>
		/// Needs the dictionary built by Initializate. It is true when any filed network has an
		/// interstitial available, and false for an empty map.
		/// </summary>
		public bool isAvailableInterstitial()
		{
			foreach(KeyValuePair<int, IAdvertisingInterstitial> advertising in m_advertisingsInterstitial)
			{
				if(advertising.Value.isAvailableInterstitial())
				return true;
			}
			return false;
		}
		
		//Si el Video esta disponible
		public bool isAvailableVideo(int advertisingId)
		{
			if(isSupportVideo(advertisingId))
				return m_advertisingsVideo[advertisingId].isAvailableVideo();
			return false;
		}
		public bool isAvailableVideo()
		{
			foreach(KeyValuePair<int, IAdvertisingVideo> advertising in m_advertisingsVideo)
			{
				if(advertising.Value.isAvailableVideo())
				return true;
			}
			return false;
		}
		
		//Si el Banner esta disponible
		public bool isAvailableBanner(int advertisingId)
		{
			if(isSupportBanner(advertisingId))
				return m_advertisingsBanner[advertisingId].isAvailableBanner();
			return false;
		}

		//Si el Banner se esta mostrando.
		public bool isShowBanner(int advertisingId)
		{
			if(isSupportBanner(advertisingId))
				return m_advertisingsBanner[advertisingId].isShowBanner();
			return false;
		}

		//Obtiene una instancia de Publicidad Advertising.
		public IAdvertising getAdvertising(int advertisingId)
		{
			// Returns null for ids that were not filed as initialized IAdvertising components.
			if(m_advertisings.ContainsKey(advertisingId))
			{
				return m_advertisings[advertisingId];
			}
			return null;
		}

		/// <summary>
		/// Polls for as long as this object lives. Because m_connection starts false, the first
		/// poll that finds a connection counts as a connect and runs Initializate a second time.
		/// </summary>
		public IEnumerator UpdateConnectedNetwork()
		{
			while(true)
			{
				int connectionType = 0;
				bool connection = isConnectedNetworkAndType(out connectionType);
				//Connected
				if((!m_connection && connection) ||
				   (connection && connectionType != m_connectionType))
				{
					Debug.Log("Advertising::UpdateConnectedNetwork() > Event Connected/Change Network");
					//Initializate Services
					Initializate();
					//********** Consulat Version **********
					if(m_initializate && !m_request && m_requestPriority != null)
					{
						// m_initializate is always true after the Initializate call above, so the
						// real gate is m_request. Fetches and the request go out on each connect
						// or type change until a reply containing PRIORIDAD has been parsed.
						AutomaticAllFetch();

						if(useWebService && m_requestPriority != null)
							m_requestPriority.execute();
					}
					//********** Consulat Version **********
					if(OnNetworkConnected != null)
					{
						OnNetworkConnected();
					}
				}
				//Disconnect
				else if(m_connection && !connection)
				{
					Debug.Log("Advertising::UpdateConnectedNetwork() > Event Disconnect Network");
					// Clearing m_request makes the next connect fetch and ask for priorities
					// again.
					m_request = false;
					if(OnNetworkDisconnected != null)
					{
						OnNetworkDisconnected();
					}
				}
				// The state is saved only after the events, so the comparisons above always see
				// the previous poll.
				m_connection = connection;
				m_connectionType = connectionType;
				yield return new WaitForSeconds(updateStateNetwork);
				yield return new WaitForEndOfFrame();
			}
		}
		
		//Si esta conectado el dispositivo.
		private bool isConnectedNetworkAndType(out int type)
		{
			NetworkInfo networkInfo = Connectivity.getActiveNetworkInfo();
			// The type is 0 when there is no active network info. A change of type while connected
			// gets the same handling as a fresh connect.
			type = (networkInfo != null) ? networkInfo.getType() : 0;
			return Connectivity.isNetworkConnected();
		}
		private bool isConnectedNetwork()
		{
			return Connectivity.isNetworkConnected();
		}
		//*************************** Implementation Methods ***************************
	}
}
