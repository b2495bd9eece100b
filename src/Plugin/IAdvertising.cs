/*
 * Common contract of every ad network: id, on switch and setup.
 */
namespace Plugin {
	public interface IAdvertising {
		int Id { get; }
		bool Actived { get; set; }
		void Initializate (AdvertisingEvent e);
		bool isInitializer ();
	}

}
