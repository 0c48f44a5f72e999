/*
 * Plays scene 1 through its stages with the fixed frames of LevelScene.Run and prints, after each
 * stage, the state that the game's scripts left. A strike is landed by moving the player's
 * Cylinder trigger onto the guard for 0.1 s and back for 0.5 s, repeated until ScriptManager
 * counts a kill. Parking is done by placing the player and the car at the end point and waiting.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the level through: the briefing's OK, the fight with the guard, the kill's cut scene, the
/// drive to the end point and the wait there; each step prints what the game's scripts did.
/// </summary>
public static class Program {
	static void Step (string what) {
		Debug.Log ("== " + what);
	}

	public static void Main () {
		LevelScene s = LevelScene.Play (1);
		ScriptManager sm = s.manager.GetComponent<ScriptManager> ();
		// The first 5 frames let Awake and Start run before anything is read.
		LevelScene.Run (0.1f);
		Step ("Briefing shown: " + s.brief.activeSelf + ", time scale " + Time.timeScale + ", objective: " + sm.ObjectiveText.text);
		s.ui.GetComponent<UIController> ().HintOk ();
		LevelScene.Run (0.1f);
		Step ("OK pressed: briefing shown " + s.brief.activeSelf + ", in-game UI " + s.inGameUI.activeSelf + ", time scale " + Time.timeScale + ", timer " + sm.timerText.text);

		// doAtk1 stays true for the whole fight, since nothing here clears it.
		s.player.GetComponent<HeroCtrl> ().doAtk1 = true;
		EnemyShooting guard = s.guard.GetComponent<EnemyShooting> ();
		Slider slider = s.player.GetComponent<PlayerHealth> ().playerHealthslider;
		// The loop ends only when killCount leaves 0, however many strikes that takes.
		for (int strike = 1; sm.killCount == 0; strike++) {
			// Placing the trigger at the guard's position gives an enter on the next frame; moving
			// it back to the player's side gives an exit, so each strike starts with a fresh
			// enter.
			s.cylinder.transform.position = s.guard.transform.position;
			LevelScene.Run (0.1f);
			s.cylinder.transform.position = s.player.transform.position + new Vector3 (0.5f, 1f, 0f);
			LevelScene.Run (0.5f);
			Step ("Strike " + strike + ": guard attacked " + guard.attacked + ", his health bar " + guard.healthBar.transform.localScale.x + ", shooting " + s.guard.GetComponent<Animator> ().GetBool ("shoot") + ", player's health bar " + slider.value);
		}
		Step ("Guard down: die trigger " + s.guard.GetComponent<Animator> ().GetBool ("die") + ", kills " + sm.killCount + "/" + sm.totalKillCount + ", end point shown " + s.endPoint.activeSelf + ", its particles " + sm.EndPointParticles.activeSelf);
		LevelScene.Run (0.5f);
		SmoothFollow follow = s.cutCam.GetComponent<SmoothFollow> ();
		Step ("Cut scene: time scale " + Time.timeScale + ", cut camera follows " + follow.target + " at distance " + follow.distance + ", angle " + follow.angle);
		LevelScene.Run (5.1f);
		Step ("Cut scene over: time scale " + Time.timeScale + ", cut camera follows " + follow.target + " at distance " + follow.distance + ", angle " + follow.angle);
		LevelScene.Run (2f);
		Step ("Guard's body removed: " + !s.guard);

		// The car ends 3 units along x from the end point; with half-widths of 2 and 1, that gap
		// equals (4 + 2) / 2 = 3, and Overlaps needs a strictly smaller gap.
		s.car.transform.position = s.endPoint.transform.position + new Vector3 (3f, 0f, 0f);
		// The player is put at the end point's centre, inside its trigger box.
		s.player.transform.position = s.endPoint.transform.position;
		LevelScene.Run (1f);
		Step ("Parked at the end point: parking image shown " + s.parking.activeSelf + ", filled " + s.parking.GetComponent<Image> ().fillAmount);
		// This brings the wait to 2.2 s, past the 2 s that the printed step names.
		LevelScene.Run (1.2f);
		Step ("Stayed over 2 s: parking image shown " + s.parking.activeSelf + ", arrow points at " + s.arrow.GetComponent<LookAt> ().currentTarget);
		LevelScene.Run (2f);
		Step ("Level complete panel shown: " + s.completePanel.activeSelf + ", in-game UI " + s.inGameUI.activeSelf + ", time scale " + Time.timeScale + ", timer " + sm.timerText.text);
	}
}
