using UnityEngine;

namespace Plugin.Utility {
	public class Connectivity {

		public static bool isNetworkConnected () {
			return Application.internetReachability != NetworkReachability.NotReachable;
		}

		/// <summary>
		/// Null while the device is not reachable.
		/// </summary>
		public static NetworkInfo getActiveNetworkInfo () {
			if (!isNetworkConnected ()) {
				return null;
			}
			return new NetworkInfo ((int)Application.internetReachability);
		}

	}

}
