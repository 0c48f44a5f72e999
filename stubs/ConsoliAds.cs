// Stand-in for the ConsoliAds ad SDK: it shows no ad; it writes each call to the console and keeps
// it in `calls`, so that a test can see which ad was asked for.
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds {
	public static ConsoliAds Instance = new ConsoliAds ();
	public List<string> calls = new List<string> ();

	public void ShowBanner (int sceneIndex) { Call ("ShowBanner " + sceneIndex); }

	public void ShowInterstitial (int sceneIndex) { Call ("ShowInterstitial " + sceneIndex); }

	public void LogScreen (string screenName) { Call ("LogScreen " + screenName); }

	void Call (string call) {
		calls.Add (call);
		Debug.Log ("ConsoliAds: " + call);
	}
}
