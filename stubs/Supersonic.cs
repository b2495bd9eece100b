// Stand-in for the Supersonic SDK (its servers can't be had here): the agent prints each call and counts app-start reports.
using UnityEngine;

public static class Supersonic
{
	private static readonly SupersonicAgent agent = new SupersonicAgent();

	public static SupersonicAgent Agent
	{
		get { return agent; }
	}
}

public class SupersonicAgent
{
	public int appStartedReports;

	public void start()
	{
		Debug.Log("Supersonic: start()");
	}

	public void initInterstitial(string appKey, string userId)
	{
		Debug.Log("Supersonic: initInterstitial(" + appKey + ", " + userId + ")");
	}

	public void reportAppStarted()
	{
		appStartedReports++;
		Debug.Log("Supersonic: reportAppStarted() (report " + appStartedReports + ")");
	}
}
