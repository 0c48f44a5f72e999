/*
 * Builds, in code, the objects and components that scene 0 or a level scene holds, and steps
 * frames for them. Play sets Build as Engine.loadScene before calling Application.LoadLevel, so
 * the engine calls Build right after clearing the old scene. Play then returns the LevelScene that
 * Build stored in current. Run drives fixed 0.02 s frames and sets each live guard's animator
 * state from its shoot parameter before every frame. Make and Box are shorthands that Build uses
 * for placed objects and box colliders.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds scene 0 (the menu with its loading screen) or a level scene out of the
/// game's classes, as a Unity scene file would hold them, and runs their frames.
/// </summary>
public class LevelScene {
	public static LevelScene current;
	public GameObject manager, ui, brief, inGameUI, pausePanel, completePanel, failedPanel, loading;
	public GameObject player, cylinder, guard, sightCone, endPoint, parking, arrow, cutCam, car;
	public GameObject loadingScreen, menuSound, rewarded;

	/// <summary>
	/// Starts the game on scene n; Application.LoadLevel builds the next ones.
	/// </summary>
	public static LevelScene Play (int n) {
		// Must be set before LoadLevel, which calls loadScene after clearing the scene; any later
		// LoadLevel from the game's scripts also goes through Build.
		Engine.loadScene = Build;
		// timeScale is static and outlives scene loads, so a value left by an earlier scene would
		// otherwise scale every frame of this one.
		Time.timeScale = 1f;
		Application.LoadLevel (n);
		// current is the LevelScene that Build just made for scene n.
		return current;
	}

	/// <summary>
	/// Runs frames of 0.02 s; a guard's animator is in "rifle_shoot" while its "shoot" is set, as
	/// its controller would put it.
	/// </summary>
	public static void Run (float seconds) {
		// Rounds to the nearest whole frame count, so float error in the division cannot drop a
		// frame: 0.1 s gives (int)(5 + 0.5) = 5 frames, and 5.1 s gives 255.
		for (int i = (int)(seconds / 0.02f + 0.5f); i > 0; i--) {
			// Only objects active in the hierarchy are visited, so an inactive or destroyed guard
			// keeps its last state.
			foreach (GameObject g in Engine.Live ()) {
				// The state comes from the shoot flag as the previous frame left it, so scripts
				// reading the animator state this frame see that value.
				if (g.GetComponent<EnemyShooting> ())
					g.GetComponent<Animator> ().state = g.GetComponent<Animator> ().GetBool ("shoot") ? "rifle_shoot" : "idle";
			}
			Engine.Frame (0.02f);
		}
	}

	/// <summary>
	/// x, y and z are world coordinates even with a parent; passing active false keeps the object
	/// and its children out of frames and trigger checks until SetActive(true).
	/// </summary>
	public static GameObject Make (string name, float x = 0f, float y = 0f, float z = 0f, GameObject parent = null, bool active = true) {
		GameObject g = new GameObject (name);
		if (parent)
			g.transform.parent = parent.transform;
		g.transform.position = new Vector3 (x, y, z);
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// Sizes are full widths along x, y and z, centred on the object's position; a trigger box
	/// sends enter and exit messages and is never hit by Physics.Raycast.
	/// </summary>
	public static BoxCollider Box (GameObject g, float x, float y, float z, bool trigger) {
		BoxCollider box = g.AddComponent<BoxCollider> ();
		box.size = new Vector3 (x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	static void Build (int n) {
		// current is replaced on every load, so a LevelScene from an earlier scene points only at
		// destroyed objects.
		LevelScene s = current = new LevelScene ();
		// Scene 0 stops here with only the loading screen, menu sound and rewarded video objects;
		// none of the level objects exist in it.
		if (n == 0) {
			Engine.sceneName = "menu";
			s.loadingScreen = Make ("LoadingScreen");
			LoadingTimer timer = Make ("LoadingAnimation", 0, 0, 0, s.loadingScreen).AddComponent<LoadingTimer> ();
			timer.gameObject.AddComponent<AudioSource> ();
			timer.Sound = new AudioClip ();
			timer.SoundObj = s.menuSound = Make ("MenuSound", 0, 0, 0, null, false);
			s.menuSound.AddComponent<AudioSource> ();
			s.rewarded = Make ("RewardedVideo");
			s.rewarded.AddComponent<RewardedVideoCallBack> ().rewardedText = Make ("RewardedText").AddComponent<Text> ();
			return;
		}
		// This is what SceneManager.GetActiveScene reports, for example "level1" when n is 1.
		Engine.sceneName = "level" + n;
		s.ui = Make ("UIController");
		s.ui.AddComponent<AudioSource> ();
		UIController uic = s.ui.AddComponent<UIController> ();
		// All six panels start inactive, so any panel that shows later was turned on by the game's
		// scripts.
		uic.InGameUI = s.inGameUI = Make ("InGameUI", 0, 0, 0, null, false);
		uic.PausePanel = s.pausePanel = Make ("PausePanel", 0, 0, 0, null, false);
		uic.LevelCompleteP = s.completePanel = Make ("LevelCompletePanel", 0, 0, 0, null, false);
		uic.LevelFailedP = s.failedPanel = Make ("LevelFailedPanel", 0, 0, 0, null, false);
		uic.briefPanel = s.brief = Make ("BriefPanel", 0, 0, 0, null, false);
		uic.loading = s.loading = Make ("Loading", 0, 0, 0, null, false);
		uic.timerText = Make ("UITimerText").AddComponent<Text> ();

		GameObject mainCamera = Make ("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<AudioListener> ();
		s.cutCam = Make ("CutCamera");
		s.cutCam.AddComponent<SmoothFollow> ();
		// The car starts 5 units along x from the player, who stands at the origin.
		s.car = Make ("GetawayCar", 5, 0, 0);
		s.car.tag = "Vehicle";
		s.car.AddComponent<Rigidbody> ();
		s.car.AddComponent<ActiveCarControls> ();
		Box (s.car, 2, 2, 4, false);

		s.manager = Make ("GameManager");
		ScriptManager sm = s.manager.AddComponent<ScriptManager> ();
		sm.ObjectiveText = Make ("ObjectiveText").AddComponent<Text> ();
		// One objective text per stage of the level; totalKillCount of 1 matches the single guard
		// built below.
		sm.Objective = new string[] { "Drive to the bank", "Kill the guard, then park at the end point" };
		sm.timerText = Make ("TimerText").AddComponent<Text> ();
		sm.Level_clockTime = 180f;
		sm.allowTimer = true;
		sm.timerTickSound = Make ("TimerTickSound", 0, 0, 0, null, false);
		sm.explosion = Make ("Explosion", 0, 0, 0, null, false);
		sm.UIController = s.ui;
		sm.level = n;
		sm.totalKillCount = 1;
		sm.EndPointParticles = Make ("EndPointParticles", 0, 0, 0, null, false);
		// The end point at z 40 starts inactive, and its 4-unit trigger box is left out of trigger
		// checks until the end point is turned on.
		sm.EndPoint = s.endPoint = Make ("EndPoint", 0, 0, 40, null, false);
		Box (s.endPoint, 4, 4, 4, true);
		s.endPoint.AddComponent<EndPointCollision> ().parkingImage = s.parking = Make ("ParkingImage", 0, 0, 0, null, false);
		s.parking.AddComponent<Image> ();
		s.arrow = Make ("Arrow", 0, 3, 0);
		// The arrow gets two targets: the end point and a Hideout 80 units along z.
		s.arrow.AddComponent<LookAt> ().targets = new GameObject[] { s.endPoint, Make ("Hideout", 0, 0, 80) };

		s.player = Make ("Player");
		s.player.tag = "Player";
		Box (s.player, 1, 2, 1, false);
		PlayerHealth health = s.player.AddComponent<PlayerHealth> ();
		health.hitSounds = new AudioClip[] { new AudioClip () };
		health.playerHealthslider = Make ("HealthSlider").AddComponent<Slider> ();
		health.bloodTexture = Make ("BloodScreen");
		health.bloodTexture.AddComponent<Image> ().enabled = false;
		health.bloodObj = Make ("Blood");
		health.gameManager = s.manager;
		s.player.AddComponent<PlayerSneaking> ();
		s.player.AddComponent<HeroCtrl> ();
		s.player.AddComponent<Animator> ();
		s.player.AddComponent<AudioSource> ();
		s.player.AddComponent<Rigidbody> ();
		// Origin is a child placed 1.5 units above the player.
		Make ("Origin", 0, 1.5f, 0, s.player);
		// The cylinder is a thin 0.2 by 0.2 by 1 trigger, 0.5 units to the side and 1 up; Program
		// moves it onto the guard to land a strike.
		s.cylinder = Make ("Cylinder", 0.5f, 1, 0, s.player);
		Box (s.cylinder, 0.2f, 0.2f, 1, true);

		s.guard = Make ("Guard", 0, 0, 10);
		s.guard.tag = "Police";
		Box (s.guard, 1, 2, 1, false);
		s.guard.AddComponent<Animator> ();
		s.guard.AddComponent<AudioSource> ();
		// The shooting point starts disabled.
		s.guard.AddComponent<ArmedEnemyShootingPoint> ().enabled = false;
		EnemyShooting es = s.guard.AddComponent<EnemyShooting> ();
		es.target = s.player.transform;
		// ShootingOrigin and Muzzle sit half a unit up at the guard; the muzzle is 0.4 units
		// nearer the player.
		es.origin = Make ("ShootingOrigin", 0, 0.5f, 10, s.guard).transform;
		es.muzzle = Make ("Muzzle", 0, 0.5f, 9.6f, s.guard);
		es.muzzle.AddComponent<Renderer> ().enabled = false;
		es.healthBar = Make ("GuardHealthBar", 0, 2.2f, 10, s.guard);
		es.GameManager = s.manager;
		es.shootSound = new AudioClip ();
		es.dieSound = new AudioClip ();
		es.bullet = Make ("Bullet", 0, 0, 0, null, false);
		es.bullet.AddComponent<Rigidbody> ();
		es.cutCam = s.cutCam;
		// The guard shares the player's Blood object.
		es.bloodObj = health.bloodObj;
		es.incomingEffect = Make ("IncomingEffect", 0, 0, 0, null, false);
		// The cone is centred at z 5 and spans z -1 to 11, x -4 to 4 and y -1 to 3. The player's
		// box at the origin overlaps it: the z gap of 5 is under (12 + 1) / 2 = 6.5, so the player
		// starts inside it.
		s.sightCone = Make ("SightCone", 0, 1, 5, s.guard);
		s.sightCone.AddComponent<PoliceSight> ();
		Box (s.sightCone, 8, 4, 12, true);
	}
}
