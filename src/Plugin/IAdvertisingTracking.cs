/*
 * Ad network that also takes tracking, with its tracking code.
 */
namespace Plugin {
	public interface IAdvertisingTracking : IAdvertising {
		string TrackingCode { get; }
		void InitializateTracking (Tracking tracking);
	}

}
