/*
 * Video part of an ad network: fetch and show, each reporting to an event.
 */
namespace Plugin {
	public interface IAdvertisingVideo : IAdvertising {
		bool EnabledVideo { get; }
		bool DisabledAutomaticFetchVideo { get; }
		bool ShowVideo (AdvertisingEvent e);
		void FetchVideo (AdvertisingEvent e);
		bool isAvailableVideo ();
	}

}
