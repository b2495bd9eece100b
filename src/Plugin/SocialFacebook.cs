/*
 * Wraps the Facebook SDK for initialization, login, opening the game's page and checking whether
 * the user likes it. Awake calls Initializate, which runs FB.Init once and afterwards only logs an
 * app activation; when init completes, autoLoginStart triggers a read-permission login. Every call
 * that waits on the SDK keeps a single callback field, so a second request before the first
 * answers replaces the earlier caller, and each callback is cleared once it has run. The like-page
 * check runs in two steps: OpenLikePage stores its callback and opens the page, and the next focus
 * gain checks the like through the Graph API.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Plugin.Utility;
using System;

namespace Plugin {
	public class SocialFacebook : SingletonDontDestroy<SocialFacebook>, ISocial {

		[Header("Configuration Social Facebook:")]
		public bool actived;
		public bool autoLoginStart;
		public bool debugLogEnabled;

		private Action<bool> m_loginCallback;
		private Action<bool> m_likePageCallback;
		private Action<bool> m_checkLikePageCallback;
		private Action<bool> m_scoreCallback;
		private Action<bool> m_friendScoreCallback;
		
		[Header("Configuration Facebook Game:")]
		public string gameId = string.Empty;
		
		[Header("Configuration Facebook Page:")]
		public string pageId = string.Empty;
		public string pageName = string.Empty;

		private bool m_leftApp = false;

		private int id = 2;
		public int Id {
			get { return id; }
		}
		
		public bool Actived {
			get { return actived; }
			set{ actived = value; }
		}
		
		public bool AutoLoginInStart {
			get { return autoLoginStart; }
			set{ autoLoginStart = value; }
		}
		
		public bool DebugLogEnabled {
			get { return debugLogEnabled; }
			set { debugLogEnabled = value; }
		}

		public virtual void Awake () {

			base.Awake ();

			Initializate ();

		}

		public void Initializate (){

			if (actived) {

				if(!isInitializer ()){

					Debug.Log ("Social::Facebook::Initializate()");
					FB.Init(OnInitComplete,OnHideUnity,null);

				}else{
					// Login and LoginForPublish call Initializate first, so each login also logs
					// an activation once the SDK is ready.
					FB.ActivateApp();
				}

			}

		}
		
		private void OnInitComplete () {
			Debug.Log ("Social::Facebook::OnInitComplete()");

			if(autoLoginStart){
				Login (null);
			}

		}
		
		private void OnHideUnity (bool isGameShown) {}

		private void CallFBLogout () {
			FB.LogOut();
		}

		public bool isInitializer () {
			return FB.IsInitialized;
		}

		public void Login (Action<bool> callback){

			if (actived) {

				Initializate ();

				m_loginCallback = callback;
				// Asks for read permissions including user_likes, which isLikePage needs;
				// LoginResult answers the stored callback.
				FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends", "user_likes" },LoginResult);

			}

		}

		public void LoginForPublish (Action<bool> callback){
			
			if (actived) {

				Initializate ();

				m_loginCallback = callback;

				// This request asks for publish_actions only, not the read permissions that Login
				// requests.
				FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" },LoginResult);

			}

		}
		
		protected void LoginResult (IResult result) {

			// Outcomes are tested in order: null, error, cancelled, non-empty raw response, then
			// empty; only the non-empty raw case counts as success and logs an activation.
			if ( result == null ) {
				if ( debugLogEnabled ) {
					Debug.Log ("Social::Facebook::Login()\n Null Response");
				}
				if(m_loginCallback != null){
					m_loginCallback(false);
					m_loginCallback = null;
				}
			}else if (!string.IsNullOrEmpty (result.Error)) {
				if(debugLogEnabled){
					Debug.Log("Social::Facebook::Login()\nError Response:\n" + result.Error);
				}
				if(m_loginCallback != null){
					m_loginCallback(false);
				}
			} else if(result.Cancelled) {
				if(debugLogEnabled){
					Debug.Log ("Social::Facebook::Login()\nCancelled Response:\n" + result.RawResult);
				}
				if(m_loginCallback != null){
					m_loginCallback(false);
				}
			}else if (!string.IsNullOrEmpty (result.RawResult)) {
				if(debugLogEnabled){
					Debug.Log ("Social::Facebook::Login()\nSuccess Response:\n" + result.RawResult);
				}
				FB.ActivateApp();
				if(m_loginCallback != null){
					m_loginCallback(true);
				}
			} else {
				if(debugLogEnabled){
					Debug.Log ("Social::Facebook::Login()\nEmpty Response");
				}
				if(m_loginCallback != null){
					m_loginCallback(false);
				}
			}

			// Clearing here makes each login callback fire at most once, whichever branch ran.
			m_loginCallback = null;
		}
		
		public bool isLogin()
		{
			return FB.IsLoggedIn;
		}
		
		public void Logout()
		{
			FB.LogOut();
		}

		public void OpenLikePage (Action<bool> callback){
			// Stored rather than used now; OnApplicationFocus checks the like when the user comes
			// back from the page.
			m_likePageCallback = callback;
			OpenPage();
		}

		public void OpenPage (){
			
			// Opens the page in the Facebook app by pageId, then the web page by pageName when at
			// most one second of level time has passed since the first call.
			float start = Time.timeSinceLevelLoad;
			Application.OpenURL("fb://page/"+pageId);
			
			if(Time.timeSinceLevelLoad - start <= 1.0f){
				Application.OpenURL("https://www.facebook.com/"+pageName);
			}

		}

		public void isLikePage (Action<bool> callback) {
			m_checkLikePageCallback = callback;
			// Needs the user_likes permission, which is requested by Login and not by
			// LoginForPublish. Asks for this page alone, so no paging of the likes can hide it.
			FB.API ("/me/likes/"+pageId,HttpMethod.GET,resultIsLikePage);
		}
		
		protected void resultIsLikePage (IGraphResult result) {
			
			if ( result == null ) {
				
				if ( debugLogEnabled ) {
					Debug.Log ("Social::Facebook::resultIsLikePage()\n Null Response");
				}
				
				if(m_checkLikePageCallback != null){
					m_checkLikePageCallback(false);
					m_checkLikePageCallback = null;
				}
				
				return;
			}
			
			if (!string.IsNullOrEmpty (result.Error)) {
				
				if(debugLogEnabled){
					Debug.Log("Social::Facebook::resultIsLikePage()\nError Response:\n" + result.Error);
				}
				
				if(m_checkLikePageCallback != null){
					m_checkLikePageCallback(false);
				}
				
			} else if(result.Cancelled) {
				
				if(debugLogEnabled){
					Debug.Log ("Social::Facebook::resultIsLikePage()\nCancelled Response:\n" + result.RawResult);
				}
				
				if(m_checkLikePageCallback != null){
					m_checkLikePageCallback(false);
				}
				
			}else if (!string.IsNullOrEmpty (result.RawResult)) {
				
				if(debugLogEnabled){
					Debug.Log ("Social::Facebook::resultIsLikePage()\nSuccess Response:\n" + result.RawResult);
				}
				
				// Looks for an entry in the data list whose id equals pageId; for example data
				// [{"id":"123"}] with pageId "123" answers true, and an empty list answers false.
				Dictionary<string,object> dictionary = Json.Deserialize(result.RawResult) as Dictionary<string,object>;

				if(dictionary != null && dictionary.ContainsKey ("data")){

					List<object> datas = dictionary["data"] as List<object>;

					foreach (object item in datas) {
						
						Dictionary<string,object> data = item as Dictionary<string,object>;

						if(data == null || !data.ContainsKey ("id")){
							continue;
						}
						
						if((string) data["id"] == pageId){
							if(m_checkLikePageCallback != null){
								m_checkLikePageCallback(true);
								m_checkLikePageCallback = null;
							}
							// Returning here skips the false answer below; the callback was
							// already cleared.
							return;
						}

					}

				}

				if(m_checkLikePageCallback != null){
					m_checkLikePageCallback(false);
				}
				
			} else {
				
				if(debugLogEnabled){
					Debug.Log ("Social::Facebook::resultIsLikePage()\nEmpty Response");
				}
				
				if(m_checkLikePageCallback != null){
					m_checkLikePageCallback(false);
				}
				
			}
			
			m_checkLikePageCallback = null;
		}
		
		/// <summary>
		/// Plain holders for a user's name and id, and for a score paired with its user.
		/// </summary>
		public class User {
			public string name;
			public string id;
		}
		
		public class Score {
			public int score;
			public User user;
		}

		void OnApplicationPause(){
			m_leftApp = true;
		}

		void OnApplicationFocus(bool focusStatus) {
			// Only focus gain matters; losing focus leaves any waiting like-page callback in
			// place.
			if(focusStatus){
				m_leftApp = false;
				if(m_likePageCallback != null){
					// Checks once, on the first focus gain after OpenLikePage.
					isLikePage (m_likePageCallback);
					m_likePageCallback = null;
				}
			}
		}

	}

}
