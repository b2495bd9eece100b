using System;
using System.IO;
using System.Reflection;
using Facebook.Unity;
using Plugin;
using Plugin.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays its own scene on a fresh engine, device, preferences and SDKs, and reads what it logged.
public abstract class Scene : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	private readonly TextWriter m_console = Console.Out;

	protected Scene()
	{
		Host.Reset();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "PlayerPrefs-tests.txt");
		PlayerPrefs.DeleteAll();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Screen.width = 480;
		Screen.height = 800;
		SystemInfo.operatingSystem = "Android OS 6.0.1 / API-23 (MMB29M)";
		Advertising.OnNetworkConnected = null;
		Advertising.OnNetworkDisconnected = null;
		UnityPlayerResizable.setPaddingDp(0, 0, 0, 0);
		AdColony.OnAdAvailabilityChange = null;
		AdColony.OnVideoStarted = null;
		AdColony.OnVideoFinished = null;
		AdColony.OnVideoFinishedWithInfo = null;
		typeof(FB).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		FB.LogOut();
		FB.LikedPages.Clear();
		UnityEngine.Advertisements.Advertisement.unfilledZones.Clear();
		FlurryAgent.hits.Clear();
		Tracker.hits.Clear();
		Supersonic.Agent.appStartedReports = 0;
		Console.SetOut(log);
	}

	public void Dispose()
	{
		Console.SetOut(m_console);
	}

	// As a scene loads: the object is built inactive, its components added and set, then it is activated.
	protected static GameObject build(string name, Action<GameObject> setup)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(false);
		setup(gameObject);
		gameObject.SetActive(true);
		return gameObject;
	}

	protected string logged
	{
		get { return log.ToString(); }
	}
}
