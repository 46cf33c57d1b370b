// Stand-in for the ad and analytics SDK's component (ZenvirixCMS): it shows no ad, grants no
// reward and sends no event; each call is reported on standard error and kept in `calls`.
using System.Collections.Generic;
using UnityEngine;

public class ZenvirixCMS : MonoBehaviour
{
	public static ZenvirixCMS Instance;

	// Every call, e.g. "ShowAd:Reward", "FlurryEvent:GetReward2", "LoadFbVideo:clip".
	public static List<string> calls = new List<string>();

	// The store price of "unlock all", as the SDK would fill it in.
	public string unlockAllPrice = "$4.99";

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ShowAd(string placement)
	{
		Report("ShowAd", placement);
	}

	public void FlurryEvent(string eventName)
	{
		Report("FlurryEvent", eventName);
	}

	public void LoadFbVideo(string video)
	{
		Report("LoadFbVideo", video);
	}

	static void Report(string method, string argument)
	{
		string call = method + ":" + argument;
		calls.Add(call);
		Debug.Log("ZenvirixCMS " + call);
	}
}
