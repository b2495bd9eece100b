// Stand-in for the StartApp SDK (ad services can't be had here): loads fill while the device is online.
using UnityEngine;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public static string applicatonId;
		public static string developerId;

		public interface AdEventListener
		{
			void onReceiveAd();
			void onFailedToReceiveAd();
		}

		public interface AdDisplayListener
		{
			void adHidden();
			void adDisplayed();
			void adClicked();
		}

		public static void init()
		{
			Debug.Log("StartApp: init(developerId " + developerId + ", applicationId " + applicatonId + ")");
		}

		public static void loadAd(AdEventListener listener)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				Debug.Log("StartApp: loadAd() filled");
				listener.onReceiveAd();
			} else {
				Debug.Log("StartApp: loadAd() failed: offline");
				listener.onFailedToReceiveAd();
			}
		}

		// The game checks that an ad is loaded before it shows one.
		public static void showAd(AdDisplayListener listener)
		{
			Debug.Log("StartApp: showAd() displayed; the viewer closed it");
			listener.adDisplayed();
			listener.adHidden();
		}
	}
}
