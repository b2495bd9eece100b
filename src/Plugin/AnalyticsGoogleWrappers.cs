namespace Plugin {
	/// <summary>
	/// Starts the Google Analytics tracker for the id and hands each hit on.
	/// </summary>
	public class AnalyticsGoogleWrappers {

		private Tracker m_tracker;

		public AnalyticsGoogleWrappers (string id) {
			m_tracker = GoogleAnalytics.getInstance ().newTracker (id);
		}

		public void SendScreenName (string screenName) {
			m_tracker.setScreenName (screenName);
			m_tracker.sendScreenView ();
		}

		public void SendEvent (string category, string action) {
			m_tracker.sendEvent (category, action);
		}

	}

}
