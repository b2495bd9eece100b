/*
 * Builds an object carrying the Advertising manager and its network components, sometimes pointed
 * at a local HTTP server that serves a priority JSON file. It then drives frames through Host and
 * checks the shows, the events and the log. shows() turns the captured log into network ids in
 * show order, and listen() records each event type in m_events so a whole sequence can be compared
 * as one string. Tests set reachability before or after building, which decides whether the first
 * connect happens at start or on a later poll. restart() rebuilds the scene but keeps stored
 * preferences, so tests can check what persists between runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Plugin;
using Plugin.Unity;
using UnityEngine;
using Xunit;

// The ad manager, its networks, the web service and tracking, played as a scene.
public class AdvertisingTests : Scene
{
	/// <summary>
	/// Each pair is a log-line prefix and the id shows() reports for a line starting with it; every
	/// line is checked against all pairs, so the order here does not matter.
	/// </summary>
	private static readonly (string, string)[] m_shows = {
		("GoogleMobileAds: InterstitialAd.Show", "3"), ("StartApp: showAd", "6"), ("AudienceNetwork: InterstitialAd.Show", "1"),
		("UnityAds: Show", "5"), ("AdColony: ShowVideoAd", "7") };
	/// <summary>
	/// One list per test instance, shared by every listener a test creates, so events from several
	/// calls interleave in the order they fire.
	/// </summary>
	private readonly List<string> m_events = new List<string>();

	/// <summary>
	/// Every single quote becomes a double quote, so JSON can be written inside C# strings; a value
	/// can therefore not contain an apostrophe.
	/// </summary>
	private static string q(string json)
	{
		return json.Replace('\'', '"');
	}

	// The manager and every network, as in the example scene.
	private static Advertising ads(Action<Advertising> set, string json = "{'PRIORIDAD':[]}", string url = null)
	{
		// set runs last, after every component exists, so a test can reach any network with
		// GetComponent and override the defaults chosen here.
		return build("Advertising", g =>
		{
			Advertising a = g.AddComponent<Advertising>();
			// Off so that building does not show an ad on its own;
			// StartAndExitInterstitialsComeFromTheType1List turns it back on through set.
			a.showInterstitialInStart = false;
			// Without a url the JSON in requestPriority is applied directly, as
			// EachPriorityKeySetsItsSetting checks right after building; with a url a WebService
			// is added and the answer comes from the server.
			a.debugRequestPriority = url == null;
			a.requestPriority = q(json);
			if (url != null)
				g.AddComponent<WebService>().url = url;
			AdvertisingAdMobile m = g.AddComponent<AdvertisingAdMobile>();
			m.actived = m.enabledInterstitial = m.enabledBanner = true;
			m.showBannerInStart = false;
			AdvertisingUnityAds u = g.AddComponent<AdvertisingUnityAds>();
			u.actived = u.enabledInterstitial = u.enabledVideo = true;
			g.AddComponent<AdvertisingStartApp>().actived = true;
			g.AddComponent<AdvertisingAudienceNetwork>().actived = true;
			g.AddComponent<AdvertisingAdColony>().actived = true;
			g.AddComponent<AdvertisingVungle>().actived = true;
			// These three are added but not set actived; the tracking codes or Tracking() calls in
			// the tests decide whether they start.
			g.AddComponent<AdvertisingSupersonic>();
			g.AddComponent<AdvertisingAppNext>();
			g.AddComponent<AdvertisingAppsFlyer>();
			set?.Invoke(a);
		}).GetComponent<Advertising>();
	}

	private static Test test()
	{
		return build("Test", g => g.AddComponent<Test>()).GetComponent<Test>();
	}

	/// <summary>
	/// Changing reachability is how tests make the manager see a connect or a disconnect at its
	/// next poll.
	/// </summary>
	private static void net(NetworkReachability reachability)
	{
		Application.internetReachability = reachability;
	}

	private static void restart()
	{
		Host.Reset();
		// The handler is static, so it is cleared to keep counters from an earlier run from firing
		// in the next one.
		Advertising.OnNetworkConnected = null;
		// Keeps the same preferences path, so values saved in the first run are still there in the
		// second, which the rotation and once-per-install tests rely on.
		PlayerPrefs.path = PlayerPrefs.path;
	}

	private static int freePort()
	{
		// Port 0 makes the OS choose a free loopback port; the listener is stopped straight away
		// so Server.Start can bind that port.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	private static HttpListener serve(string json, out string url)
	{
		// The file name holds the process id, so separate test processes do not write to the same
		// file.
		string file = Path.Combine(Path.GetTempPath(), "priority-" + Environment.ProcessId + ".json");
		File.WriteAllText(file, q(json));
		int port = freePort();
		url = "http://127.0.0.1:" + port;
		// The server is returned so the test's using statement disposes it; the url has no path,
		// and the manager adds its own, such as /priority?version=2 and /tracking in the asserted
		// log.
		return Server.Start(port, file);
	}

	private AdvertisingEvent listen(Action<EventTypes> also = null)
	{
		// also runs after the event is recorded, so a test can react mid-show, such as cutting the
		// network on Opened.
		return new AdvertisingEvent { CallbackResult = e => { m_events.Add(e.EventType.ToString()); also?.Invoke(e.EventType); } };
	}

	private string events
	{
		// Space-joined and empty when nothing fired, so "" means no event at all.
		get { return string.Join(" ", m_events); }
	}

	// Ids of the networks shown, in order.
	private string shows()
	{
		// Each log line adds the ids of the prefixes it starts with, and lines that match none add
		// nothing; a log with "StartApp: showAd" and then "AdColony: ShowVideoAd" gives "6 7".
		return string.Join(" ", logged.Split('\n').SelectMany(l => m_shows.Where(s => l.StartsWith(s.Item1)).Select(s => s.Item2)));
	}

	private int count(string text)
	{
		// Splitting gives one more piece than there are matches: two "GET /priority" lines give
		// three pieces, so 2.
		return logged.Split(text).Length - 1;
	}

	[Fact]
	public void StartUpFilesTheNetworksAndTheFirstConnectFetchesAndAsksPriority()
	{
		using HttpListener server = serve("{}", out string url);
		int connected = 0;
		Advertising.OnNetworkConnected += () => connected++;
		// Built offline, so no connect happens until reachability changes; before then no
		// interstitial is available.
		net(NetworkReachability.NotReachable);
		Advertising a = ads(null, url: url);
		Assert.Equal(new[] { 3, 5, 6, 1 }, a.AdvertisingInterstitial.Keys);
		Assert.Equal(new[] { 5, 7 }, a.AdvertisingsVideo.Keys);
		Assert.Equal(new[] { 3 }, a.AdvertisingBanner.Keys);
		Assert.Equal(new[] { 10, 11, 12 }, a.AdvertisingTracking.Keys);
		Assert.False(a.isAvailableInterstitial());
		net(NetworkReachability.ReachableViaLocalAreaNetwork);
		// One 0.1 s run is enough for the poll to see the connect, fire the handler once and send
		// the priority request.
		Host.Run(0.1f);
		Assert.Equal(1, connected);
		Assert.NotNull(a.getAdvertising(Advertising.ADMOBILE));
		Assert.True(a.isAvailableInterstitial(Advertising.ADMOBILE) && a.isAvailableInterstitial(Advertising.STARTAPP) && a.isAvailableInterstitial(Advertising.FACEBOOK));
		Assert.Contains("GET /priority?version=2 -> 200", logged);
	}

	[Fact]
	public void PrioritySettingsComeFromTheWebService()
	{
		using HttpListener server = serve("{'PRIORIDAD':[{'OC':1,'CA':0,'PRIORIDAD':'6,3','ES':'6','PV':'7'}]}", out string url);
		Advertising a = ads(null, url: url);
		Host.Run(0.1f);
		Assert.Equal((1, false), (a.frequencyInterstitial, a.enableRotationInterstitial));
		Assert.Equal(new[] { 6, 3 }, a.priorityInterstital);
		Assert.Equal(new[] { 6 }, a.priorityInterstitalOut);
		Assert.Equal(new[] { 7 }, a.priorityVideo);
	}

	[Fact]
	public void PriorityInterstitialWaitsForTheWebServiceAndShowsOnTheThirdCall()
	{
		using HttpListener server = serve("{'PRIORIDAD':[{'PRIORIDAD':'6,3'}]}", out string url);
		ads(null, url: url);
		Test t = test();
		// The three calls are made before the server answers, and together they produce one show,
		// of StartApp (6), the first entry in the served order.
		t.ShowInterestinal();
		t.ShowInterestinal();
		t.ShowInterestinal();
		Host.Run(0.2f);
		Assert.Equal("6", shows());
		Assert.Contains("EventTypes.Opened        id(6)", logged);
		Assert.Contains("EventTypes.Skipped       id(6)", logged);
		Assert.Contains("EventTypes.Closed        id(6)", logged);
	}

	[Fact]
	public void StartAndExitInterstitialsComeFromTheType1List()
	{
		// Both the start interstitial and ShowInterstitialOut take the 'ES' list, so both shows
		// are 6 even though 'PRIORIDAD' lists 3.
		Advertising a = ads(x => x.showInterstitialInStart = true, "{'PRIORIDAD':[{'PRIORIDAD':'3','ES':'6'}]}");
		Host.Run(0.2f);
		Assert.Equal("6", shows());
		a.ShowInterstitialOut(listen());
		Host.Run(0.1f);
		Assert.Equal("6 6", shows());
		Assert.Equal("Opened Skipped Closed", events);
	}

	[Theory]
	[InlineData("6", true, "6")]
	[InlineData("6", false, "")]
	[InlineData("2", true, "")]
	public void InterstitialThenQuit(string list, bool online, string shown)
	{
		// Rows: StartApp online shows before quitting; offline quits with no show; id 2, logged
		// elsewhere as not supporting interstitials, quits with no show.
		ads(null, "{'PRIORIDAD':[{'ES':'" + list + "'}]}");
		Test t = test();
		if (!online)
			net(NetworkReachability.NotReachable);
		t.ShowInterstitalAndQuit();
		// Offline, quitting starts during the call; online it waits for the show, and after one
		// second every row has quit.
		Assert.Equal(!online, Application.isQuitting);
		Host.Run(1);
		Assert.True(Application.isQuitting);
		Assert.Equal(shown, shows());
	}

	[Fact]
	public void PriorityVideoMovesToTheNextNetworkAfterFailed()
	{
		ads(x => x.priorityVideo = new[] { 7, 5 });
		Test t = test();
		// AdColony becomes ready one frame after configure, so this step is needed before
		// ShowVideo.
		Host.Step();
		t.ShowVideo();
		Assert.Equal("7", shows());
		// An unfinished AdColony video makes the manager try 5, the next id in the list, within
		// the following frames.
		AdColony.OnVideoFinished(false);
		Host.Run(0.1f);
		Assert.Equal("7 5", shows());
	}

	[Fact]
	public void ShowOrFetchOnOneNetwork()
	{
		Advertising a = ads(null);
		Test t = test();
		Host.Step();
		t.ShowInterestinalAdModile();
		t.ShowInterestinalUntityAds();
		t.ShowInterestinalStartApp();
		t.ShowInterestinalFacebook();
		t.ShowVideoAdColony();
		t.ShowInterestinalHeyzap();
		t.ShowVideoHeyzap();
		// Only these two calls use listen(); StartApp reports FetchSuccess, while the Vungle fetch
		// (8) adds no event, so events is "FetchSuccess".
		a.FetchInterstitial(listen(), Advertising.STARTAPP);
		a.FetchVideo(listen(), Advertising.VUNGLE);
		Assert.Equal("3 5 6 1 7", shows());
		foreach (string line in new[] { "Closed        id(3)", "Finished      id(5)", "Closed        id(6)", "Closed        id(1)", "Finished      id(7)" })
			Assert.Contains("EventTypes." + line, logged);
		// The Heyzap buttons hit id 2 and Vungle's video id 8, which log as unsupported instead of
		// showing.
		Assert.Contains("Not support interstitial '2'", logged);
		Assert.Contains("Not support video '2'", logged);
		Assert.Contains("Not support video '8'", logged);
		Assert.Equal("FetchSuccess", events);
	}

	// Started offline, nothing fetched.
	[Fact]
	public void CancelInterstitialDropsAShowWaitingForItsFetch()
	{
		net(NetworkReachability.NotReachable);
		Advertising a = ads(x => x.frequencyInterstitial = 1);
		net(NetworkReachability.ReachableViaLocalAreaNetwork);
		// Because the manager started offline nothing was fetched, so this show waits for a fetch,
		// and the cancel drops it before it opens.
		a.ShowInterstitialPriority(listen());
		Host.Run(0.1f);
		a.CancelInterstitial();
		Host.Run(0.1f);
		Assert.Contains("Cancel ShowInterstitial", logged);
		Assert.Equal("", events + shows());
	}

	[Fact]
	public void BannerShowsOnConnectAndTogglesWithItsPadding()
	{
		Advertising a = ads(x =>
		{
			AdvertisingAdMobile m = x.GetComponent<AdvertisingAdMobile>();
			m.showBannerInStart = m.disabledOverlapBanner = true;
			m.positionBanner = BannerPosition.Bottom;
		});
		Test t = test();
		Host.Step();
		Assert.True(a.isShowBanner(Advertising.ADMOBILE));
		// With overlap disabled, a bottom banner pads the bottom by 50 dp while shown, and hiding
		// it resets the padding to 0.
		Assert.Equal(50, UnityPlayerResizable.PaddingDpBottom);
		t.ShowOrHideBannerAdMobile();
		Assert.False(a.isShowBanner(Advertising.ADMOBILE));
		Assert.Equal(0, UnityPlayerResizable.PaddingDpBottom);
		t.ShowOrHideBannerAdMobile();
		Assert.Equal(50, UnityPlayerResizable.PaddingDpBottom);
		a.ShowBanner(Advertising.ADMOBILE);
		Assert.True(a.isShowBanner(Advertising.ADMOBILE));
		// Delivers the AdMob load-failure handler by name, as the SDK event would; a HideBanner
		// after it still clears the padding.
		Host.send(a.GetComponent<AdvertisingAdMobile>(), "AdFailedToLoadBanner", null, new GoogleMobileAds.Api.AdFailedToLoadEventArgs());
		a.HideBanner(Advertising.ADMOBILE);
		Assert.Equal(0, UnityPlayerResizable.PaddingDpBottom);
	}

	[Fact]
	public void TrackingCodesStartSupersonicAndReportToTheWebService()
	{
		using HttpListener server = serve("{'PRIORIDAD':[{'SS2':'1','AN2':'1','AF2':'1'}]}", out string url);
		Advertising a = ads(null, url: url);
		Host.Run(0.2f);
		Assert.Equal(1, Supersonic.Agent.appStartedReports);
		foreach (string line in new[] { "Supersonic: start()", "GET /tracking -> 200", "RequestSupersonicSucces() > {}", "AdvertisingAppNext DISABLED MACRO", "AdvertisingAppsFlyer DISABLED MACRO" })
			Assert.Contains(line, logged);
		// FORCE runs tracking again even though it already ran, so the report count rises to 2.
		a.Tracking(Tracking.FORCE, Advertising.SUPERSONIC);
		Assert.Equal(2, Supersonic.Agent.appStartedReports);
	}

	[Fact]
	public void FrequencyShowsOnEveryNthCall()
	{
		Advertising a = ads(x =>
		{
			x.priorityInterstital = new[] { 6 };
			x.priorityVideo = new[] { 5 };
			x.frequencyVideo = 2;
		});
		for (int i = 0; i < 6; i++)
		{
			a.ShowInterstitialPriority();
			a.ShowVideoPriority();
			Host.Run(0.1f);
		}
		// The trace is a video on calls 1, 3 and 5 (frequency 2) and an interstitial on calls 3
		// and 6, with the interstitial before the video in round 3, giving "5 6 5 5 6".
		Assert.Equal("5 6 5 5 6", shows());
	}

	[Theory]
	[InlineData(true, "5 3 7 6")]
	[InlineData(false, "5 3 5 3")]
	public void RotationOffsetsPersistAcrossARestart(bool rotate, string shown)
	{
		Action<Advertising> set = x =>
		{
			x.priorityInterstital = new[] { 3, 6 };
			x.priorityVideo = new[] { 5, 7 };
			x.frequencyInterstitial = 1;
			x.enableRotationInterstitial = x.enableRotationVideo = rotate;
		};
		for (int run = 0; run < 2; run++)
		{
			if (run > 0)
				restart();
			Advertising a = ads(set);
			Host.Step();
			a.ShowInterstitialPriority();
			a.ShowVideoPriority();
			Host.Run(0.1f);
		}
		// With rotation, the second run starts one place further in each list and shows 7 and 6
		// after 5 and 3; without it, both runs show the heads again.
		Assert.Equal(shown, shows());
	}

	[Fact]
	public void EachPriorityKeySetsItsSetting()
	{
		// OW 0 turns the offerwall off, CAV 1 turns video rotation on and BGV 0 turns the gameplay
		// banner off; 'ES' takes 5 as the exit list.
		Advertising a = ads(null, "{'PRIORIDAD':[{'OC':5,'OW':0,'CA':0,'CAV':1,'PRIORIDAD':'6,3','ES':'5','PV':'7,5','BGV':0}]}");
		Assert.Equal((5, false, false, true, false), (a.frequencyInterstitial, a.enableOfferwall, a.enableRotationInterstitial, a.enableRotationVideo, a.enableBannerGameplay));
		Assert.Equal(new[] { 6, 3 }, a.priorityInterstital);
		Assert.Equal(new[] { 5 }, a.priorityInterstitalOut);
		Assert.Equal(new[] { 7, 5 }, a.priorityVideo);
	}

	[Theory]
	[InlineData("'0'", 17, 0)]
	[InlineData("1", 17, 1)]
	[InlineData("'1,1,1'", 23, 1)]
	[InlineData("'1,1,1'", 24, 0)]
	public void TrackingCodeValueDecidesTheTracking(string value, int build, int reports)
	{
		// The value is inserted as written, so "'0'" becomes a JSON string and 1 a number; 'BV'
		// sets the build compared by tracking.
		ads(null, "{'PRIORIDAD':[{'BV':" + build + ",'SS2':" + value + ",'AN2':" + value + "}]}");
		Assert.Equal(reports, Supersonic.Agent.appStartedReports);
		// The AppNext macro line appears for every value except '0', even in rows where Supersonic
		// does not report.
		Assert.Equal(value != "'0'", logged.Contains("AdvertisingAppNext DISABLED MACRO"));
	}

	[Fact]
	public void FbidTurnsOnAudienceNetwork()
	{
		// The 'FBID' value turns Audience Network on although it was built inactive, and the show
		// log carries that id.
		Advertising a = ads(x => x.GetComponent<AdvertisingAudienceNetwork>().actived = false, "{'PRIORIDAD':[{'FBID':'123_456'}]}");
		a.ShowInterstitial(listen(), Advertising.FACEBOOK);
		Assert.Equal("1", shows());
		Assert.Contains("InterstitialAd.Show(123_456)", logged);
	}

	[Theory]
	[InlineData("{'PRIORIDAD':[]}", 1)]
	[InlineData("{'PRIORIDAD':[{'FBID':'1_2'}]}", 1)]
	[InlineData("{'OC':1}", 2)]
	[InlineData("{'PRIORIDAD':", 2)]
	public void AnswerWithoutPriorityIsAskedAgainOnTheNextConnect(string json, int requests)
	{
		using HttpListener server = serve(json, out string url);
		Advertising a = ads(x => x.frequencyInterstitial = 1, url: url);
		a.ShowInterstitialPriority(listen());
		Host.Run(0.1f);
		Assert.Contains("Opened", m_events);
		// Changing the reachability type is seen as a new connect at a later poll, which is when
		// an unanswered priority request is repeated.
		net(NetworkReachability.ReachableViaCarrierDataNetwork);
		Host.Run(2.1f);
		Assert.Equal(requests, count("GET /priority"));
	}

	// The web service answering 404, not reached (0), or not used.
	[Theory]
	[InlineData("404")]
	[InlineData("0")]
	[InlineData("off")]
	public void ShowsGoOnWithTheDefaultsWhenTheRequestFailsOrIsOff(string code)
	{
		// For "0" and "off" nothing listens on this port; "404" serves a file but points at a path
		// the server does not have.
		string url = "http://127.0.0.1:" + freePort();
		using HttpListener server = code == "404" ? serve("{}", out url) : null;
		Advertising a = ads(x => { x.frequencyInterstitial = 1; x.useWebService = code != "off"; }, url: code == "404" ? url + "/missing" : url);
		a.ShowInterstitialPriority(listen());
		Host.Run(0.2f);
		// The error is logged with the code only when the web service is on; in every row the show
		// still opens and closes with the defaults.
		Assert.Equal(code != "off", logged.Contains("Advertising Request http web service error : " + code));
		Assert.Equal("Opened Skipped Closed", events);
	}

	[Theory]
	[InlineData(true, 99, 0f, 0f, 0f, 1)]
	[InlineData(false, 23, 1f, 1f, 1f, 1)]
	[InlineData(false, 24, 1f, 1f, 1f, 0)]
	[InlineData(false, 17, 0f, 1f, 1f, 0)]
	[InlineData(false, 17, 1f, 0f, 1f, 0)]
	[InlineData(false, 17, 1f, 1f, 0f, 0)]
	public void IsTrackingNeedsForceOrTheLevelAndThreeDraws(bool force, int build, float first, float second, float third, int reports)
	{
		// Rows: force reports whatever the build and draws; otherwise build 23 with three draws of
		// 1 reports, 24 does not, and a 0 in any draw blocks it at build 17.
		Advertising a = ads(null);
		a.Tracking(new Tracking(new[] { first, second, third }) { force = force, build = build }, Advertising.SUPERSONIC);
		Assert.Equal(reports, Supersonic.Agent.appStartedReports);
		Assert.Equal(reports == 1, logged.Contains("Supersonic: start()"));
	}

	[Fact]
	public void TrackingRunsOncePerInstallUnlessForced()
	{
		Tracking tracking = new Tracking(new[] { 1f, 1f, 1f });
		ads(null).Tracking(tracking, Advertising.SUPERSONIC);
		// The second run keeps the preferences of the first, so the same non-forced tracking does
		// not report again.
		restart();
		Advertising a = ads(null);
		a.Tracking(tracking, Advertising.SUPERSONIC);
		Assert.Equal(1, Supersonic.Agent.appStartedReports);
		a.Tracking(Tracking.FORCE, Advertising.SUPERSONIC);
		Assert.Equal(2, Supersonic.Agent.appStartedReports);
	}

	// On Opened: null nothing, "" network lost, else the click callback.
	[Theory]
	[InlineData(3, null, "Opened FetchSuccess Skipped Closed")]
	[InlineData(6, null, "Opened FetchSuccess Skipped Closed")]
	[InlineData(1, null, "Opened FetchSuccess Skipped Closed")]
	[InlineData(3, "", "Opened FetchFailed Skipped Closed")]
	[InlineData(6, "", "Opened FetchFailed Skipped Closed")]
	[InlineData(1, "", "Opened FetchFailed Skipped Closed")]
	[InlineData(3, "AdLeftApplicationInterstitial", "Opened FetchSuccess Finished FetchSuccess Closed")]
	[InlineData(6, "adClicked", "Opened Finished FetchSuccess Closed")]
	[InlineData(1, "onClick", "Opened Finished FetchSuccess Closed")]
	public void InterstitialNetworkReportsItsShow(int id, string onOpened, string reported)
	{
		// Rows per id: null leaves the show to the network, "" cuts the network on Opened and
		// gives FetchFailed, and a handler name fires the network's click handler, which adds
		// Finished and FetchSuccess.
		Advertising a = ads(null);
		// Cast to Component so Host.send can find the handler by name on that network.
		Component network = (Component)a.AdvertisingInterstitial[id];
		a.ShowInterstitial(listen(e =>
		{
			if (e == EventTypes.Opened && onOpened == "")
				net(NetworkReachability.NotReachable);
			else if (e == EventTypes.Opened && onOpened != null)
				Host.send(network, onOpened, null, EventArgs.Empty);
		}), id);
		Assert.Equal(reported, events);
	}

	[Theory]
	[InlineData(true, "Failed FetchSuccess Opened Finished Closed")]
	[InlineData(false, "Failed FetchFailed")]
	public void AdColonyVideoIsAvailableAFrameAfterConfigure(bool online, string reported)
	{
		Advertising a = ads(null);
		AdvertisingEvent listener = listen();
		// Straight after building, AdColony has no ad yet, so the first show fails and a fetch
		// follows.
		Assert.False(a.ShowVideo(listener, Advertising.ADCOLONY));
		if (!online)
			net(NetworkReachability.NotReachable);
		// After this frame the second show succeeds online; offline it only reports FetchFailed.
		Host.Step();
		a.ShowVideo(listener, Advertising.ADCOLONY);
		Assert.Equal(reported, events);
	}

	[Fact]
	public void UnityAdsPlaysToItsEndAndVungleIsNeverReady()
	{
		Advertising a = ads(null);
		AdvertisingEvent listener = listen();
		a.FetchInterstitial(listener, Advertising.UNITYADS);
		a.ShowInterstitial(listener, Advertising.UNITYADS);
		Assert.True(a.ShowVideo(listener, Advertising.UNITYADS));
		// Vungle's ShowVideo returns false and adds no event, so events keeps only the UnityAds
		// fetch and its two Finished.
		Assert.False(a.ShowVideo(listener, Advertising.VUNGLE));
		Assert.Equal("FetchSuccess Finished Finished", events);
		Assert.Contains("UnityAds: Show(NameZone, pause True)", logged);
	}

	// The interstitial zone or the rewarded video zone without an ad.
	[Theory]
	[InlineData("NameZone", true)]
	[InlineData("rewarded", false)]
	public void UnityAdsVideoAsksItsOwnZone(string unfilled, bool shown)
	{
		Advertising a = ads(x => x.GetComponent<AdvertisingUnityAds>().UnityAdsRewardedVideoZone = "rewarded");
		// A zone in unfilledZones has no ad; the video shows only when the rewarded zone set above
		// is filled, so the video uses that zone and not NameZone.
		UnityEngine.Advertisements.Advertisement.unfilledZones.Add(unfilled);
		Assert.Equal(shown, a.ShowVideo(listen(), Advertising.UNITYADS));
		Assert.Equal(shown ? "Finished" : "Failed", events);
	}

	// A later Failed, here a show of StartApp with no ad, must not show another.
	[Fact]
	public void PriorityInterstitialEndsWithTheAdItShows()
	{
		Advertising a = ads(x =>
		{
			x.priorityInterstital = new[] { 6, 3 };
			x.frequencyInterstitial = 1;
			x.enableRotationInterstitial = false;
		});
		// With automatic fetch off, StartApp has no ad left for the second show, so that show
		// fails without adding to shows or to the first listener.
		a.GetComponent<AdvertisingStartApp>().disabledAutomaticFetchInterstitial = true;
		a.ShowInterstitialPriority(listen());
		Host.Run(0.1f);
		a.ShowInterstitial(null, Advertising.STARTAPP);
		Host.Run(0.1f);
		Assert.Equal("6", shows());
		Assert.Equal("Opened Skipped Closed", events);
	}

	[Fact]
	public void PriorityShowsFailWhenNoListedNetworkShows()
	{
		Advertising a = ads(x =>
		{
			x.priorityInterstital = new[] { 2, 8 };
			x.priorityVideo = new[] { 8, 2 };
			x.frequencyInterstitial = 1;
		});
		// Ids 8 and 2 have no show for these kinds, so each priority show runs out of its list and
		// reports Failed once.
		a.ShowVideoPriority(listen());
		a.ShowInterstitialPriority(listen());
		Host.Run(0.1f);
		Assert.Equal("Failed Failed", events);
	}

	[Theory]
	[InlineData(BannerPosition.Bottom, true, 0, 50)]
	[InlineData(BannerPosition.Top, true, 50, 0)]
	[InlineData(BannerPosition.Bottom, false, 0, 0)]
	public void BannerPadsItsSideOnlyWithOverlapDisabled(BannerPosition side, bool noOverlap, int top, int bottom)
	{
		Advertising a = ads(x =>
		{
			AdvertisingAdMobile m = x.GetComponent<AdvertisingAdMobile>();
			m.disabledOverlapBanner = noOverlap;
			m.positionBanner = side;
		});
		Assert.True(a.ConfigurateBanner(Advertising.ADMOBILE));
		a.ShowBanner(Advertising.ADMOBILE);
		// Only a banner with overlap disabled pads its own side by 50 dp; with overlap allowed
		// both paddings stay 0.
		Assert.Equal((top, bottom), (UnityPlayerResizable.PaddingDpTop, UnityPlayerResizable.PaddingDpBottom));
		a.HideBanner(Advertising.ADMOBILE);
		Assert.Equal((0, 0), (UnityPlayerResizable.PaddingDpTop, UnityPlayerResizable.PaddingDpBottom));
	}

	[Fact]
	public void NetworkChangesAreSeenAtEachPollAndADisconnectAsksAgain()
	{
		using HttpListener server = serve("{'PRIORIDAD':[]}", out string url);
		int connected = 0, disconnected = 0;
		Advertising.OnNetworkConnected += () => connected++;
		Advertising.OnNetworkDisconnected += () => disconnected++;
		// With updateStateNetwork 1, after the switch to carrier data the connect count is 1 by
		// 0.9 s and 2 by 1.3 s with one priority request; going offline gives one disconnect, and
		// coming back gives a third connect and a second request.
		ads(x => x.updateStateNetwork = 1, url: url);
		Host.Run(0.1f);
		net(NetworkReachability.ReachableViaCarrierDataNetwork);
		Host.Run(0.8f);
		Assert.Equal(1, connected);
		Host.Run(0.4f);
		Assert.Equal((2, 0, 1), (connected, disconnected, count("GET /priority")));
		net(NetworkReachability.NotReachable);
		Host.Run(1.2f);
		Assert.Equal((2, 1), (connected, disconnected));
		net(NetworkReachability.ReachableViaLocalAreaNetwork);
		Host.Run(1.2f);
		Assert.Equal((3, 1, 2), (connected, disconnected, count("GET /priority")));
	}

	[Fact]
	public void CancelInterstitialIsIgnoredWhenNoShowWaits()
	{
		Advertising a = ads(x => x.frequencyInterstitial = 1);
		// No show is waiting, so the cancel has nothing to drop and the next show runs normally.
		a.CancelInterstitial();
		a.ShowInterstitialPriority(listen());
		Host.Run(0.1f);
		Assert.Equal("Opened Skipped Closed", events);
	}
}
