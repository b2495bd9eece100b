using System.Collections.Generic;

namespace Plugin {
	/// <summary>
	/// Starts the Flurry session for the id and hands each event on.
	/// </summary>
	public class AnalyticsFlurryWrappers {

		public AnalyticsFlurryWrappers (string id) {
			FlurryAgent.init (id);
		}

		public void logEvent (string eventName) {
			FlurryAgent.logEvent (eventName);
		}

		public void logEventeParams (string category, string action) {
			FlurryAgent.logEvent (category, new Dictionary<string, string> () { { "action", action } });
		}

	}

}
