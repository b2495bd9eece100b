/*
 * Sends Google Analytics hits through AnalyticsGoogleWrappers built with the configured id. Awake
 * creates the wrapper only when actived, and Start, which runs after Awake, sends nameViewInitial
 * as a screen view if sendViewInitial is set. The single-argument sendEvent sends its argument as
 * a screen name, and the two-argument one sends a category and action event. Both go through
 * Native, which creates the wrapper on first use even when actived is false.
 */
using UnityEngine;
using System;

namespace Plugin {
	public class AnalyticsGoogle : SingletonDontDestroy<AnalyticsGoogle>, IAnalytics {

		[Header("Configuration Google Analytics:")]
		public bool actived;
		public string id = "XX-nnnnnnnn-nn";
		private AnalyticsGoogleWrappers analyticsGoogleWrappers;
		
		public bool Actived {
			get { return actived; }
			set{ actived = value; }
		}
		
		[Header("Configuration view initial:")]
		public bool sendViewInitial = true;
		public string nameViewInitial = "Home Screen";

		public override void Awake () {

			base.Awake ();

			if (actived) {
				analyticsGoogleWrappers = new AnalyticsGoogleWrappers(id);
			}

		}

		// Use this for initialization
		void Start () {

			if(analyticsGoogleWrappers != null && actived && sendViewInitial){
				analyticsGoogleWrappers.SendScreenName(nameViewInitial);
			}

		}

        public void sendEvent(String eventName)
        {
            Native.SendScreenName(eventName);
        }
        
        public void sendEvent(String category, string action)
        {
            Native.SendEvent(category, action);
        }

        public AnalyticsGoogleWrappers Native
        {
			get{

				if(analyticsGoogleWrappers == null){
                    analyticsGoogleWrappers = new AnalyticsGoogleWrappers(id);
                }
                
				return analyticsGoogleWrappers;
			}
		}

	}

}
