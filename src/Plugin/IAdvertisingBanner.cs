/*
 * Banner part of an ad network: configuring, fetching, showing and hiding a banner, with state
 * queries.
 */
namespace Plugin {
	public interface IAdvertisingBanner : IAdvertising {
		bool EnabledBanner { get; }
		bool DisabledAutomaticFetchBanner { get; }
		bool ConfigurateBanner (AdvertisingEvent e);
		bool isConfigurateBanner ();
		void FetchBanner ();
		bool ShowBanner ();
		void HideBanner ();
		bool isAvailableBanner ();
		bool isShowBanner ();
	}

}
