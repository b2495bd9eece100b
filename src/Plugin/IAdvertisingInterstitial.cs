/*
 * Interstitial part of an ad network: fetch and show, each taking an event for its results.
 */
namespace Plugin {
	public interface IAdvertisingInterstitial : IAdvertising {
		bool EnabledInterstitial { get; }
		bool DisabledAutomaticFetchInterstitial { get; }
		bool ShowInterstitial (AdvertisingEvent e);
		void FetchInterstitial (AdvertisingEvent e);
		bool isAvailableInterstitial ();
	}

}
