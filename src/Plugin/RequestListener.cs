/*
 * Pairs a success delegate and a failure delegate; a request calls one of them, and a null
 * delegate is skipped.
 */
namespace Plugin {
	public delegate void RequestListenerSucces (string json);
	public delegate void RequestListenerFailure (int code);

	public class RequestListener {

		private RequestListenerSucces m_succes;
		private RequestListenerFailure m_failure;

		public RequestListener (RequestListenerSucces succes, RequestListenerFailure failure) {
			m_succes = succes;
			m_failure = failure;
		}

		public void onSucces (string json) {
			if (m_succes != null) {
				m_succes (json);
			}
		}

		public void onFailure (int code) {
			if (m_failure != null) {
				m_failure (code);
			}
		}

	}

}
