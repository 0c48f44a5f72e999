/*
 * Serves as the base of every scene test, and the tests run one at a time because they share the
 * static scene, time scale, console and ad log. The constructor loads level 1, runs one frame and
 * dismisses the briefing. The helpers move objects, make trigger boxes, compare vectors, capture
 * console output and read the player's health slider.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game on the level scene of the example, past the briefing.
/// </summary>
public abstract class SceneTest {
	protected LevelScene s;
	protected ScriptManager sm;
	protected UIController uic;

	protected SceneTest () {
		// The log is cleared first, so each test sees only its own ad calls.
		ConsoliAds.Instance.calls.Clear ();
		s = LevelScene.Play (1);
		sm = s.manager.GetComponent<ScriptManager> ();
		uic = s.ui.GetComponent<UIController> ();
		LevelScene.Run (0.02f);
		uic.HintOk ();
	}

	protected static void MoveTo (GameObject g, GameObject place, float seconds = 0.04f) {
		g.transform.position = place.transform.position;
		LevelScene.Run (seconds);
	}

	protected static GameObject Trigger (string name, GameObject at, string tag = "Untagged") {
		GameObject g = LevelScene.Make (name, at.transform.position.x, at.transform.position.y, at.transform.position.z);
		g.tag = tag;
		LevelScene.Box (g, 1, 1, 1, true);
		return g;
	}

	protected static bool Near (Vector3 a, Vector3 b) {
		// Points within 0.01 units of each other count as the same point.
		return Vector3.Distance (a, b) < 0.01f;
	}

	protected static string Printed (Action action) {
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter ();
		Console.SetOut (printed);
		action ();
		Console.SetOut (console);
		return printed.ToString ();
	}

	protected float PlayerHealthBar () {
		return s.player.GetComponent<PlayerHealth> ().playerHealthslider.value;
	}
}
