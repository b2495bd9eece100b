// Stand-in for the Facebook SDK for Unity (sign-in is not rebuilt here): login works while online and grants the permissions asked, and /me/likes (with user_likes granted) answers the first 25 pages the player liked, /me/likes/ID that page if liked.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public static class FB
	{
		// Stand-in only: the host adds a page id here when the player likes that page.
		public static List<string> LikedPages = new List<string>();

		private static bool initialized;
		private static bool loggedIn;
		private static List<string> permissionsGranted = new List<string>();

		// The viewer never cancels, so only Error and RawResult carry the outcome.
		private class Result : ILoginResult, IGraphResult
		{
			public string Error { get; set; }
			public string RawResult { get; set; }

			public bool Cancelled
			{
				get { return false; }
			}
		}

		public static bool IsInitialized
		{
			get { return initialized; }
		}

		public static bool IsLoggedIn
		{
			get { return loggedIn; }
		}

		/// <summary>
		/// Init here completes within the call and never calls onHideUnity, which the real SDK
		/// calls when its dialogs hide or show the game; authResponse is ignored.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			initialized = true;
			Debug.Log("Facebook: FB.Init() initialized");
			if (onInitComplete != null) {
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
			Debug.Log("Facebook: FB.ActivateApp()");
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn("LogInWithPublishPermissions", permissions, callback);
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn("LogInWithReadPermissions", permissions, callback);
		}

		private static void LogIn(string call, IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			string granted = string.Join(",", permissions);
			Result result = new Result();
			if (!initialized) {
				result.Error = "FB.Init() has not been called";
			} else if (Application.internetReachability == NetworkReachability.NotReachable) {
				result.Error = "network unreachable";
			} else {
				loggedIn = true;
				permissionsGranted.AddRange(permissions);
				result.RawResult = JsonSerializer.Serialize(new Dictionary<string, string> {
					{ "granted_permissions", granted },
					{ "access_token", Guid.NewGuid().ToString("N") }
				});
			}
			Debug.Log("Facebook: FB." + call + "(" + granted + ") " + (result.Error == null ? "signed in" : "failed: " + result.Error));
			if (callback != null) {
				callback(result);
			}
		}

		public static void LogOut()
		{
			loggedIn = false;
			permissionsGranted.Clear();
			Debug.Log("Facebook: FB.LogOut()");
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Result result = new Result();
			// Only GET on /me/likes paths is answered; the real FB.API serves any Graph path and
			// method.
			if (!query.StartsWith("/me/likes") || method != HttpMethod.GET) {
				result.Error = "unsupported";
			} else if (!loggedIn) {
				result.Error = "not logged in";
			} else if (!permissionsGranted.Contains("user_likes")) {
				result.Error = "user_likes not granted";
			} else if (Application.internetReachability == NetworkReachability.NotReachable) {
				result.Error = "network unreachable";
			} else {
				List<Dictionary<string, string>> data = new List<Dictionary<string, string>>();
				foreach (string pageId in LikedPages) {
					if (data.Count < 25 && (query == "/me/likes" || query == "/me/likes/" + pageId))
						data.Add(new Dictionary<string, string> { { "id", pageId } });
				}
				result.RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "data", data } });
			}
			Debug.Log("Facebook: FB.API(" + method + " " + query + ") " + (result.Error == null ? result.RawResult : "failed: " + result.Error));
			if (callback != null) {
				callback(result);
			}
		}
	}
}
