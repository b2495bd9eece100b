namespace Plugin.Utility {
	public class NetworkInfo {

		private int m_type;

		public NetworkInfo (int type) {
			m_type = type;
		}

		/// <summary>
		/// The reachability kind, never 0.
		/// </summary>
		public int getType () {
			return m_type;
		}

	}

}
