/*
 * Analytics back end: on switch and event logging, plain or categorised.
 */
namespace Plugin {
	public interface IAnalytics {
		bool Actived { get; set; }
		void sendEvent (string eventName);
		void sendEvent (string category, string action);
	}

}
