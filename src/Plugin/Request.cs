/*
 * Requests to the web service. Each subclass fixes a path and query, and execute runs the GET as a
 * coroutine on the WebService singleton. The answer goes to the RequestListener: the body on
 * success, or else a status code. An empty url fails at once with code 0, and a failed response
 * reports the number parsed from its status line.
 */
using UnityEngine;
using System.Collections;

namespace Plugin {
	/// <summary>
	/// GET to the web service, run in a coroutine; failure gets the HTTP status, 0 when nothing answered.
	/// </summary>
	public class Request {

		private string m_path;
		private RequestListener m_listener;

		protected Request (string path, RequestListener listener) {
			m_path = path;
			m_listener = listener;
		}

		public void execute () {
			WebService.Instance.StartCoroutine (get ());
		}

		private IEnumerator get () {
			string url = WebService.Instance.url;
			if (string.IsNullOrEmpty (url)) {
				m_listener.onFailure (0);
				yield break;
			}
			WWW www = new WWW (url + m_path);
			yield return www;
			if (string.IsNullOrEmpty (www.error)) {
				m_listener.onSucces (www.text);
			} else {
				m_listener.onFailure (getStatusCode (www));
			}
		}

		private static int getStatusCode (WWW www) {
			// "HTTP/1.1 404 Not Found"
			string status;
			int code = 0;
			if (www.responseHeaders.TryGetValue ("STATUS", out status)) {
				// The second space-separated part is the code, so a 404 line gives 404; a missing
				// STATUS header or an unparsable part leaves 0.
				string[] parts = status.Split (' ');
				if (parts.Length > 1) {
					int.TryParse (parts[1], out code);
				}
			}
			return code;
		}

	}

	public class RequestPriority : Request {
		/// <summary>
		/// With WebService.VERSION this path becomes "/priority?version=2".
		/// </summary>
		public RequestPriority (int version, RequestListener listener) : base ("/priority?version=" + version, listener) {}
	}

	public class RequestInitializateTracking : Request {
		public RequestInitializateTracking (RequestListener listener) : base ("/tracking", listener) {}
	}

}
