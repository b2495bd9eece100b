// Stand-in for the Unity engine (not rebuilt): WWW, an HTTP GET that runs while the frames go on; it hands on
// to System.Net.Http. The host's frame step waits for the answers in flight, so a reply reaches the next frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private static readonly List<Task> s_pending = new List<Task>();
		private readonly Task m_task;

		public readonly string url;
		public string text { get; private set; } = string.Empty;
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

		public WWW(string url)
		{
			this.url = url;
			m_task = get();
			s_pending.Add(m_task);
		}

		public bool isDone
		{
			get { return m_task.IsCompleted; }
		}

		private async Task get()
		{
			try
			{
				using (HttpResponseMessage response = await s_client.GetAsync(url).ConfigureAwait(false))
				{
					responseHeaders["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception exception)
			{
				error = exception.Message;
			}
		}

		internal static void waitPending()
		{
			Task.WhenAll(s_pending).Wait(TimeSpan.FromSeconds(15));
			s_pending.RemoveAll(task => task.IsCompleted);
		}
	}
}
