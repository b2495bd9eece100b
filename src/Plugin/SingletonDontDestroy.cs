using UnityEngine;

namespace Plugin {
	/// <summary>
	/// Component singleton that survives scene loads; a later duplicate destroys its GameObject.
	/// </summary>
	public class SingletonDontDestroy<T> : MonoBehaviour where T : MonoBehaviour {

		private static T m_instance;

		public static T Instance {
			get {
				// A destroyed instance compares equal to null, so it is forgotten.
				if (m_instance == null) {
					m_instance = FindObjectOfType<T> ();
					if (m_instance == null) {
						m_instance = new GameObject (typeof(T).Name).AddComponent<T> ();
					}
				}
				return m_instance;
			}
		}

		public virtual void Awake () {
			if (m_instance == null) {
				m_instance = this as T;
				DontDestroyOnLoad (gameObject);
			} else if (m_instance != this) {
				Destroy (gameObject);
			}
		}

	}

}
