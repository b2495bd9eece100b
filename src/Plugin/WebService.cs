using UnityEngine;

namespace Plugin {
	/// <summary>
	/// The ad web service: its address is set in the scene, and its requests run on this component.
	/// </summary>
	public class WebService : SingletonDontDestroy<WebService> {

		public const int VERSION = 2;

		[Header("Configuration WebService:")]
		public string url = string.Empty;

	}

}
