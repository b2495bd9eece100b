/*
 * Sends analytics events through AnalyticsFlurryWrappers built with the configured id. Awake
 * creates the wrapper only when actived, and Start, which Unity runs after Awake, logs
 * nameViewInitial once if sendViewInitial is set. Both sendEvent overloads go through Native,
 * which builds the wrapper on first use if Awake did not, so events are sent even when actived is
 * false.
 */
using UnityEngine;
using System;

namespace Plugin {
	public class AnalyticsFlurry : SingletonDontDestroy<AnalyticsFlurry>, IAnalytics {

		[Header("Configuration Flurry Analytics:")]
		public bool actived;
		public string id = "xxxxxxxxxxxxx";
		private AnalyticsFlurryWrappers analyticsFlurryWrappers;
		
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
                analyticsFlurryWrappers  = new AnalyticsFlurryWrappers(id);
			}

		}

		// Use this for initialization
		void Start () {

			if(analyticsFlurryWrappers != null && actived && sendViewInitial){
                analyticsFlurryWrappers.logEvent(nameViewInitial);
			}

		}

        public void sendEvent(String eventName)
        {
            Native.logEvent(eventName);
        }
        
        public void sendEvent(String category, string action)
        {
            Native.logEventeParams(category, action);
        }

        public AnalyticsFlurryWrappers Native
        {
			get{

                if(analyticsFlurryWrappers == null){
                    analyticsFlurryWrappers = new AnalyticsFlurryWrappers(id);
                }

				return analyticsFlurryWrappers;
			}
		}


	}

}
