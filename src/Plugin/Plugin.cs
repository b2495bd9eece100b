using UnityEngine;

namespace Plugin {
	public class Plugin : Singleton<Plugin> {

		public static readonly string PAKAGE = "com.plugin.";

		private AndroidJavaClass m_activityClass;
		public AndroidJavaClass ActivityClass {
			get{
				return m_activityClass;
			}
		}
		
		private AndroidJavaObject m_activityContext;
		public AndroidJavaObject ActivityContext {
			get{
				return m_activityContext;
			}
		}
		
		private AndroidJavaObject m_applicationContext;
		public AndroidJavaObject ApplicationContext {
			get{
				return m_applicationContext;
			}
		}
		
		public Plugin () {

			#if UNITY_ANDROID
			Debug.Log("Initialization Plugin");
			m_activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			m_activityContext = m_activityClass.GetStatic<AndroidJavaObject>("currentActivity");
			m_applicationContext = m_activityContext.Call<AndroidJavaObject>("getApplicationContext");
			#endif

		}

	}

}
