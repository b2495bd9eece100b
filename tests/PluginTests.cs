/*
 * Checks Flurry and Google analytics, Facebook sign-in and page-like checks, the views that follow
 * the login state, the monster's patrol and look, the stand that wakes bodies, the viewport camera
 * and the Android context. Small builders place each component on a scene object with the fields a
 * test needs. answer() reaches SocialFacebook's non-public result handlers by reflection, so
 * answer shapes can be tested without the SDK. Messages such as OnTriggerEnter and
 * OnApplicationFocus are delivered through Host.send and Host.sendAll, and Host.Step or Host.Run
 * advance frames.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Facebook.Unity;
using Plugin;
using UnityEngine;
using Xunit;

// Analytics, Facebook, the login-state views, the monster, the stand, the viewport and the Android context.
public class PluginTests : Scene
{
	const string PAGE = "1234567890";

	/// <summary>
	/// One type implements both result interfaces, so the same object can be passed to the login
	/// handler and the like handler.
	/// </summary>
	class Answer : ILoginResult, IGraphResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
	}

	static SocialFacebook social(bool autoLogin = false)
	{
		return build("Social", g => {
			SocialFacebook s = g.AddComponent<SocialFacebook>();
			s.actived = s.debugLogEnabled = true;
			// autoLoginStart decides whether building the object signs in on its own.
			s.autoLoginStart = autoLogin;
			s.pageId = PAGE;
			s.pageName = "examplegame";
		}).GetComponent<SocialFacebook>();
	}

	// Hands the answer to the protected handler twice, with a callback set only for the first.
	static List<bool> answer(SocialFacebook s, string handler, string callback, Answer result)
	{
		// Both the handler and the callback field are non-public instance members, so both flags
		// are needed to find them.
		const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
		List<bool> got = new List<bool>();
		// The list's Add is stored as the callback; a single entry after the two calls shows the
		// handler did not call back on the second answer.
		typeof(SocialFacebook).GetField(callback, flags).SetValue(s, (Action<bool>)got.Add);
		MethodInfo method = typeof(SocialFacebook).GetMethod(handler, flags);
		method.Invoke(s, new object[] { result });
		method.Invoke(s, new object[] { result });
		return got;
	}

	/// <summary>
	/// The method and field names must match SocialFacebook's private members; after a rename
	/// GetField or GetMethod returns null and the call throws.
	/// </summary>
	static List<bool> login(SocialFacebook s, Answer r) { return answer(s, "LoginResult", "m_loginCallback", r); }

	static List<bool> likes(SocialFacebook s, Answer r) { return answer(s, "resultIsLikePage", "m_checkLikePageCallback", r); }

	static GameObject monster(float speed = 1.25f)
	{
		return build("Monster", g => {
			g.AddComponent<Rigidbody>();
			g.AddComponent<MosterMoveFixed>().speed = speed;
		});
	}

	static GameObject marker(string name, string tag = "dirChanger")
	{
		return build(name, g => {
			g.tag = tag;
			// The Collider is what trigger() hands to the monster as the other object.
			g.AddComponent<Collider>();
		});
	}

	static void trigger(GameObject monster, GameObject other)
	{
		// Delivers OnTriggerEnter directly, as physics would, with the marker's Collider.
		Host.send(monster.GetComponent<MosterMoveFixed>(), "OnTriggerEnter", other.GetComponent<Collider>());
	}

	/// <summary>
	/// Two separate instances, so assertLook can tell them apart by reference.
	/// </summary>
	static readonly Sprite idle = new Sprite() { name = "idle" }, moving = new Sprite() { name = "moving" };

	// Monster > Body (Animator) > Sprite (SpriteRenderer, MosterSpriteChange).
	static GameObject look(GameObject monster)
	{
		GameObject body = build("Body", g => {
			g.transform.SetParent(monster.transform);
			g.AddComponent<Animator>();
		});
		return build("Sprite", g => {
			g.transform.SetParent(body.transform);
			g.AddComponent<SpriteRenderer>().sprite = idle;
			g.AddComponent<MosterSpriteChange>().sprite = moving;
		});
	}

	static void assertLook(GameObject sprite, Sprite shown, bool isIdle)
	{
		Assert.Same(shown, sprite.GetComponent<SpriteRenderer>().sprite);
		// The Animator sits on the sprite's parent, Body, so its "idle" bool is read there.
		Assert.Equal(isIdle, sprite.transform.parent.GetComponent<Animator>().GetBool("idle"));
	}

	static Rigidbody stand(params Rigidbody[] bodies)
	{
		return build("Stand", g => {
			g.AddComponent<Rigidbody>();
			// The array may hold null entries, which Stand_WakesOnceAndSkipsMissingBodies uses.
			g.AddComponent<RotatorStand>().objects = bodies;
		}).GetComponent<Rigidbody>();
	}

	static Rigidbody sleeper()
	{
		Rigidbody body = build("Monster", g => g.AddComponent<Rigidbody>()).GetComponent<Rigidbody>();
		// Starts asleep so a test can see whether the stand wakes it.
		body.Sleep();
		return body;
	}

	static UIViewport viewport(Vector3 topLeft, Vector3 bottomRight, float fullSize)
	{
		build("Main Camera", g => {
			g.tag = "MainCamera";
			g.AddComponent<Camera>();
		});
		// The corners are plain transforms; their positions are what the viewport reads to place
		// its camera.
		Transform tl = build("TopLeft", g => g.transform.position = topLeft).transform;
		Transform br = build("BottomRight", g => g.transform.position = bottomRight).transform;
		return build("Viewport", g => {
			g.AddComponent<Camera>();
			UIViewport v = g.AddComponent<UIViewport>();
			v.topLeft = tl;
			v.bottomRight = br;
			v.fullSize = fullSize;
		}).GetComponent<UIViewport>();
	}

	static void assertCamera(Camera camera, float x, float y, float width, float height, float size)
	{
		// Rect and orthographic size are compared together, element by element, within the Near
		// tolerance.
		Assert.Equal(new[] { x, y, width, height, size }, new[] { camera.rect.x, camera.rect.y, camera.rect.width, camera.rect.height, camera.orthographicSize }, new Near());
	}

	class Near : IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return Math.Abs(a - b) < 1e-4f; }
		/// <summary>
		/// Every float hashes the same, so only Equals decides whether two values match.
		/// </summary>
		public int GetHashCode(float f) { return 0; }
	}

	[Fact]
	public void FlurryLogsTheInitialViewAndEachEvent()
	{
		build("Analytics", g => {
			AnalyticsFlurry f = g.AddComponent<AnalyticsFlurry>();
			f.actived = true;
			f.id = "KEY";
		});
		Host.Run(0.1f);
		AnalyticsFlurry.Instance.sendEvent("Play");
		AnalyticsFlurry.Instance.sendEvent("Level", "Win");
		Assert.Contains("Flurry: init(KEY)", logged);
		// The initial view is logged as "Home Screen" before any event, and a second argument
		// becomes an action parameter.
		Assert.Equal(new[] { "logEvent Home Screen", "logEvent Play", "logEvent Level {action=Win}" }, FlurryAgent.hits);
	}

	[Fact]
	public void GoogleAnalyticsSendsTheInitialScreenAndEachHit()
	{
		build("Analytics", g => {
			AnalyticsGoogle a = g.AddComponent<AnalyticsGoogle>();
			a.actived = true;
			a.nameViewInitial = "Menu";
		});
		Host.Run(0.1f);
		AnalyticsGoogle.Instance.sendEvent("Shop");
		AnalyticsGoogle.Instance.sendEvent("Level", "Win");
		// The initial view is sent as a screenview; a one-argument sendEvent is also a screenview,
		// a two-argument one an event.
		Assert.Equal(new[] { "screenview Menu", "screenview Shop", "event Level Win" }, Tracker.hits);
	}

	[Fact]
	public void InactiveAnalytics_NoInitialView_EventsStillSent()
	{
		GameObject g = build("Analytics", o => {
			o.AddComponent<AnalyticsFlurry>();
			o.AddComponent<AnalyticsGoogle>();
		});
		// Inactive components neither initialize nor log an initial view, yet sendEvent still
		// records its hit.
		Assert.DoesNotContain("init(", logged);
		Assert.DoesNotContain("newTracker", logged);
		g.GetComponent<AnalyticsFlurry>().sendEvent("Play");
		g.GetComponent<AnalyticsGoogle>().sendEvent("Level", "Win");
		Host.Run(0.1f);
		Assert.Equal(new[] { "logEvent Play" }, FlurryAgent.hits);
		Assert.Equal(new[] { "event Level Win" }, Tracker.hits);
	}

	[Fact]
	public void FacebookSignInAsksTheReadOrThePublishPermissions()
	{
		SocialFacebook s = social(true);
		Assert.True(s.isInitializer());
		Assert.True(s.isLogin());
		// With autoLoginStart the read permissions are requested during building.
		Assert.Contains("FB.LogInWithReadPermissions(public_profile,email,user_friends,user_likes) signed in", logged);
		s.Logout();
		Assert.False(s.isLogin());
		List<bool> got = new List<bool>();
		s.LoginForPublish(got.Add);
		Assert.Contains("FB.LogInWithPublishPermissions(publish_actions) signed in", logged);
		s.Login(got.Add);
		Assert.Equal(new[] { true, true }, got);
		Assert.True(s.isLogin());
		// Two pieces means FB.Init appears once, although sign-in ran twice.
		Assert.Equal(2, logged.Split("FB.Init()").Length);
	}

	[Fact]
	public void SignIn_InactiveDoesNothing_OfflineFails()
	{
		SocialFacebook s = build("Social", g => g.AddComponent<SocialFacebook>()).GetComponent<SocialFacebook>();
		List<bool> got = new List<bool>();
		// Inactive, both calls do nothing: no init and no callback.
		s.Login(got.Add);
		s.LoginForPublish(got.Add);
		Assert.False(FB.IsInitialized);
		Assert.Empty(got);
		s.actived = s.debugLogEnabled = true;
		Application.internetReachability = NetworkReachability.NotReachable;
		// Once active but offline, the callback gets false and the error is logged.
		s.Login(got.Add);
		Assert.Equal(new[] { false }, got);
		Assert.False(s.isLogin());
		Assert.Contains("Error Response:\nnetwork unreachable", logged);
	}

	[Fact]
	public void LoginAnswers_OnlySuccessSignsIn_CallbackOnce()
	{
		SocialFacebook s = social();
		// Null, an error, a cancel or an empty raw result all answer false; only a non-empty
		// result signs in and calls ActivateApp.
		Assert.Equal(new[] { false }, login(s, null));
		Assert.Equal(new[] { false }, login(s, new Answer { Error = "e", RawResult = "{}" }));
		Assert.Equal(new[] { false }, login(s, new Answer { Cancelled = true, RawResult = "{}" }));
		Assert.Equal(new[] { false }, login(s, new Answer { RawResult = "" }));
		Assert.DoesNotContain("FB.ActivateApp()", logged);
		Assert.Equal(new[] { true }, login(s, new Answer { RawResult = "{}" }));
		Assert.Contains("FB.ActivateApp()", logged);
	}

	[Fact]
	public void LikeAnswers_MatchOnPageIdOnly()
	{
		SocialFacebook s = social();
		// The data holds a number, an object without id, another id and the page id; only the page
		// id makes it true.
		string liked = "{\"data\":[1,{\"name\":\"x\"},{\"id\":\"1\"},{\"id\":\"" + PAGE + "\"}]}";
		Assert.Equal(new[] { false }, likes(s, null));
		Assert.Equal(new[] { false }, likes(s, new Answer { Error = "e", RawResult = liked }));
		Assert.Equal(new[] { false }, likes(s, new Answer { Cancelled = true, RawResult = liked }));
		Assert.Equal(new[] { false }, likes(s, new Answer { RawResult = "" }));
		Assert.Equal(new[] { true }, likes(s, new Answer { RawResult = liked }));
		// The page name in the id field does not count, and unparsable text answers false.
		Assert.Equal(new[] { false }, likes(s, new Answer { RawResult = "{\"data\":[{\"id\":\"examplegame\"}]}" }));
		Assert.Equal(new[] { false }, likes(s, new Answer { RawResult = "not json" }));
	}

	[Fact]
	public void FacebookPageLikeIsCheckedWhenThePlayerComesBack()
	{
		SocialFacebook s = social();
		s.Login(null);
		List<bool> got = new List<bool>();
		s.OpenLikePage(got.Add);
		Assert.Contains("OpenURL(fb://page/" + PAGE + ")\nApplication.OpenURL(https://www.facebook.com/examplegame)", logged);
		// Thirty other pages come first, so the match is not at the head of the list.
		for (int i = 0; i < 30; i++)
			FB.LikedPages.Add("page" + i);
		FB.LikedPages.Add(PAGE);
		// Regaining focus after OpenLikePage runs the like check, which calls the first callback
		// with true.
		Host.sendAll("OnApplicationFocus", true);
		s.isLikePage(got.Add);
		Assert.Equal(new[] { true, true }, got);
	}

	[Fact]
	public void LikePage_CheckedOnTheFirstFocusGainOnly()
	{
		SocialFacebook s = social();
		s.Login(null);
		List<bool> got = new List<bool>();
		s.OpenLikePage(got.Add);
		// Pause and focus loss do not check; the first focus gain checks before the like is added,
		// so it answers false, and the next gain does not call back.
		Host.sendAll("OnApplicationPause", true);
		Host.sendAll("OnApplicationFocus", false);
		Assert.Empty(got);
		Host.sendAll("OnApplicationFocus", true);
		FB.LikedPages.Add(PAGE);
		Host.sendAll("OnApplicationFocus", true);
		Assert.Equal(new[] { false }, got);
	}

	[Fact]
	public void LoginStateViewsFollowTheSignIn()
	{
		social();
		GameObject signedIn = build("LoggedIn", g => g.AddComponent<OnEnabledLoginFacebook>());
		GameObject signedOut = build("LoggedOut", g => g.AddComponent<OnDisableIsLoginFacebook>());
		// Not signed in, the signed-in view turns itself off and the signed-out view stays on.
		Assert.False(signedIn.activeSelf);
		Assert.True(signedOut.activeSelf);
	}

	[Fact]
	public void LoginStateViews_CheckedOnlyWhenEnabled()
	{
		SocialFacebook s = social();
		s.Login(null);
		GameObject signedIn = build("LoggedIn", g => g.AddComponent<OnEnabledLoginFacebook>());
		GameObject signedOut = build("LoggedOut", g => g.AddComponent<OnDisableIsLoginFacebook>());
		Assert.True(signedIn.activeSelf);
		Assert.False(signedOut.activeSelf);
		s.Logout();
		Host.Step();
		// Logging out does not change an already enabled view; only re-enabling it runs the check
		// again, which turns the signed-in view off.
		Assert.True(signedIn.activeSelf);
		signedIn.SetActive(false);
		signedIn.SetActive(true);
		signedOut.SetActive(true);
		Assert.False(signedIn.activeSelf);
		Assert.True(signedOut.activeSelf);
	}

	[Fact]
	public void MonsterPatrolsAndTurnsAtAMarker()
	{
		GameObject m = monster(2);
		GameObject a = marker("MarkerA");
		Host.Run(0.2f);
		// Speed 2 over 0.2 s moves 0.4 towards +x with scale x of -1; after the trigger, 0.4 s at
		// speed 2 moves it 0.8 back to -0.4 and flips the scale to 1.
		Assert.Equal(0.4f, m.transform.position.x, 4);
		Assert.Equal(-1, m.transform.localScale.x);
		Assert.True(m.GetComponent<MosterMoveFixed>().isMove);
		trigger(m, a);
		Host.Run(0.4f);
		Assert.Equal(-0.4f, m.transform.position.x, 4);
		Assert.Equal(1, m.transform.localScale.x);
	}

	[Fact]
	public void Monster_TurnsOnlyAtAnotherDirChanger()
	{
		GameObject m = monster();
		MosterMoveFixed mover = m.GetComponent<MosterMoveFixed>();
		GameObject a = marker("MarkerA"), b = marker("MarkerB");
		// The same marker twice does not flip back, and an untagged object does not flip; only a
		// different marker turns the monster.
		trigger(m, a);
		Assert.True(mover.left);
		trigger(m, a);
		Assert.True(mover.left);
		trigger(m, marker("Wall", "Untagged"));
		Assert.True(mover.left);
		trigger(m, b);
		Assert.False(mover.left);
	}

	[Fact]
	public void Monster_PatrolsOnlyWhileZVelocityNearZero()
	{
		GameObject m = monster();
		MosterMoveFixed mover = m.GetComponent<MosterMoveFixed>();
		Rigidbody body = m.GetComponent<Rigidbody>();
		body.velocity = new Vector3(5, 0, 0.0009f);
		Host.Step();
		// 0.025 is speed 1.25 over one 0.02 s step; the body's x velocity of 5 does not show in
		// the position, and a z velocity of 0.0009 still allows movement.
		Assert.Equal(0.025f, m.transform.position.x, 5);
		Assert.True(mover.isMove);
		body.velocity = new Vector3(0, 0, -0.0011f);
		mover.left = true;
		Host.Run(0.1f);
		// At 0.0011 the monster stops, and setting left while stopped leaves the scale at -1.
		Assert.Equal(0.025f, m.transform.position.x, 5);
		Assert.Equal(-1, m.transform.localScale.x);
		Assert.False(mover.isMove);
	}

	[Fact]
	public void MonsterLooksIdleOrMovingByItsVelocity()
	{
		GameObject m = monster();
		GameObject sprite = look(m);
		m.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 0);
		Host.Step();
		// An x velocity of 3 still looks idle; the look follows the z velocity, and 3 on z shows
		// the moving sprite.
		assertLook(sprite, idle, true);
		m.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 3);
		Host.Step();
		assertLook(sprite, moving, false);
	}

	[Fact]
	public void MonsterLook_MovingAbove02()
	{
		GameObject m = monster();
		GameObject sprite = look(m);
		m.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0.19f);
		Host.Step();
		// A z speed of 0.19 looks idle and one of -0.21 looks moving, so the sign of the velocity
		// does not matter.
		assertLook(sprite, idle, true);
		m.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -0.21f);
		Host.Step();
		assertLook(sprite, moving, false);
	}

	[Fact]
	public void StandWakesBodiesWhenItMoves()
	{
		Rigidbody body = sleeper();
		Rigidbody s = stand(body);
		Host.Step();
		// Both stay asleep until the stand moves.
		Assert.True(s.IsSleeping());
		Assert.True(body.IsSleeping());
		s.velocity = new Vector3(0, 0, 1);
		Host.Step();
		Assert.False(body.IsSleeping());
	}

	[Fact]
	public void Stand_WakesOnceAndSkipsMissingBodies()
	{
		Rigidbody body = sleeper();
		// The null entry is skipped; after the wake, a body put back to sleep stays asleep over
		// 0.1 s of a moving stand.
		Rigidbody s = stand(null, body);
		Host.Step();
		s.velocity = new Vector3(1, 0, 0);
		Host.Step();
		Assert.False(body.IsSleeping());
		body.Sleep();
		Host.Run(0.1f);
		Assert.True(body.IsSleeping());
	}

	[Fact]
	public void ViewportCameraFitsBetweenItsCorners()
	{
		UIViewport v = viewport(new Vector3(48, 720, 0), new Vector3(288, 80, 0), 2);
		Host.Step();
		// The expected values fit a 480 by 800 screen: x = 48/480 = 0.1, y = 80/800 = 0.1, width =
		// 240/480 = 0.5, height = 640/800 = 0.8, and size = 2 × 0.8 = 1.6.
		assertCamera(v.GetComponent<Camera>(), 0.1f, 0.1f, 0.5f, 0.8f, 1.6f);
	}

	[Fact]
	public void Viewport_FollowsCornersEachFrame_NeedsBoth()
	{
		UIViewport v = viewport(new Vector3(120, 600, 0), new Vector3(360, 200, 0), 1);
		Host.Step();
		v.bottomRight.position = new Vector3(480, 0, 0);
		Host.Step();
		// After moving the corner: x = 120/480 = 0.25, y = 0, width = 360/480 = 0.75, height =
		// 600/800 = 0.75, and size = 1 × 0.75.
		assertCamera(v.GetComponent<Camera>(), 0.25f, 0, 0.75f, 0.75f, 0.75f);
		UIViewport lone = build("Lone", g => {
			g.AddComponent<Camera>();
			g.AddComponent<UIViewport>().topLeft = v.topLeft;
		}).GetComponent<UIViewport>();
		Host.Step();
		// With only one corner set, the camera keeps the full rect and size 5, and nothing throws.
		assertCamera(lone.GetComponent<Camera>(), 0, 0, 1, 1, 5);
		Assert.DoesNotContain("Exception", logged);
	}

	[Fact]
	public void AndroidContextNullOnThisPlatform()
	{
		Plugin.Plugin plugin = Plugin.Plugin.Instance;
		// Each access returns the same instance, and all three contexts are null on this platform.
		Assert.Same(plugin, Plugin.Plugin.Instance);
		Assert.Null(plugin.ActivityClass);
		Assert.Null(plugin.ActivityContext);
		Assert.Null(plugin.ApplicationContext);
	}
}
