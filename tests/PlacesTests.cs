/*
 * Checks the places and guides of the level, from parking and the target arrow to the bank, the
 * vault, the door, the gates, the partner pickup and the knife trigger. Most tests build a place,
 * attach the component under test at runtime, then move the player or car in and out with MoveTo
 * and run simulated time. Components that act on activation go on objects built inactive, which
 * are switched on once their fields are set.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlacesTests : SceneTest {
	/// <summary>
	/// Every place is a 2-unit box at (0, 0, −20), built the same way as Trigger's boxes.
	/// </summary>
	static GameObject Place (string name) {
		GameObject place = LevelScene.Make (name, 0, 0, -20);
		LevelScene.Box (place, 2, 2, 2, true);
		return place;
	}

	[Fact]
	public void ParkingAtTheEndPointCompletesTheLevelOnce () {
		// Entering resets the 0.7 fill to 0. The bar then fills at 0.5 per second, so 2.1 s fills
		// it.
		s.endPoint.SetActive (true);
		Image image = s.parking.GetComponent<Image> ();
		image.fillAmount = 0.7f;
		MoveTo (s.player, s.endPoint, 0.02f);
		Assert.True (s.parking.activeSelf);
		Assert.Equal (0f, image.fillAmount);
		LevelScene.Run (1f);
		Assert.Equal (0.5f, image.fillAmount, 3);
		// Leaving hides the bar and resets it.
		MoveTo (s.player, s.car);
		Assert.False (s.parking.activeSelf);
		Assert.Equal (0f, image.fillAmount);
		// A full bar points the arrow at the hideout, and the complete panel appears 2 s later.
		MoveTo (s.player, s.endPoint, 2.1f);
		Assert.Equal (1f, image.fillAmount);
		Assert.False (s.parking.activeSelf);
		Assert.Equal ("Hideout", s.arrow.GetComponent<LookAt> ().currentTarget.name);
		Assert.False (s.completePanel.activeSelf);
		LevelScene.Run (2f);
		Assert.True (s.completePanel.activeSelf);
		// Parking again afterwards leaves the arrow active.
		MoveTo (s.player, s.car);
		MoveTo (s.player, s.endPoint, 2.1f);
		Assert.True (s.arrow.activeSelf);
	}

	[Fact]
	public void ArrowFacesItsTargetsInTurn () {
		LookAt arrow = s.arrow.GetComponent<LookAt> ();
		// The list starts at index 0, which is the end point, and index 1 is the hideout.
		GameObject hideout = arrow.targets [1];
		Assert.Same (s.endPoint, arrow.currentTarget);
		Assert.True (Near (s.arrow.transform.forward, (s.endPoint.transform.position - s.arrow.transform.position).normalized));
		arrow.IncrementTarget ();
		LevelScene.Run (0.02f);
		Assert.True (Near (s.arrow.transform.forward, (hideout.transform.position - s.arrow.transform.position).normalized));
		// Two decrements from index 1 end on the end point, so stepping below index 0 keeps the
		// first target.
		arrow.DecrementTarget ();
		arrow.DecrementTarget ();
		Assert.Same (s.endPoint, arrow.currentTarget);
		arrow.SetCurrentTargetNumber (1);
		Assert.Same (hideout, arrow.currentTarget);
		// SetCurrentTarget accepts an object that is not in the list.
		arrow.SetCurrentTarget (s.car);
		Assert.Same (s.car, arrow.currentTarget);
		// Stepping past the end hides the arrow only when disableIfTargetsEnded is set.
		arrow.disableIfTargetsEnded = false;
		arrow.IncrementTarget ();
		Assert.True (s.arrow.activeSelf);
		arrow.disableIfTargetsEnded = true;
		arrow.IncrementTarget ();
		Assert.False (s.arrow.activeSelf);
	}

	[Fact]
	public void FollowTargetFacesWhateverCarriesTheDestinationTag () {
		GameObject pointer = LevelScene.Make ("Pointer", 0, 2, 0);
		// The pointer follows whichever object carries the destination tag and finds it again when
		// the tag moves.
		pointer.AddComponent<FollowTarget> ().GameManager = s.manager;
		s.car.tag = "destination";
		LevelScene.Run (0.02f);
		Assert.True (Near (pointer.transform.forward, (s.car.transform.position - pointer.transform.position).normalized));
		s.car.tag = "Vehicle";
		s.guard.tag = "destination";
		LevelScene.Run (0.02f);
		Assert.True (Near (pointer.transform.forward, (s.guard.transform.position - pointer.transform.position).normalized));
	}

	[Fact]
	public void EnteringTheBankFadesAndMovesThePlayerOnce () {
		GameObject door = Place ("BankDoor");
		EnterBank bank = door.AddComponent<EnterBank> ();
		bank.entrance = LevelScene.Make ("Entrance", 0, 0, -30);
		bank.fadeObj = LevelScene.Make ("Fade");
		bank.fadeObj.AddComponent<PainFade> ();
		bank.bankCutSceneObj = LevelScene.Make ("BankCutScene", 0, 0, 0, null, false);
		// The car entering does nothing. Only the player is moved to the entrance, which starts
		// the cut scene and destroys the door.
		MoveTo (s.car, door);
		Assert.False (bank.bankCutSceneObj.activeSelf);
		MoveTo (s.player, door);
		Assert.True (Near (s.player.transform.position, bank.entrance.transform.position));
		Assert.True (bank.bankCutSceneObj.activeSelf);
		Assert.False (door);
		// The Fade clone is nearly opaque at once and is gone within 2 s.
		Assert.True (GameObject.Find ("Fade(Clone)").GetComponent<PainFade> ().color.a > 0.9f);
		LevelScene.Run (2f);
		Assert.False (GameObject.Find ("Fade(Clone)"));
	}

	[Fact]
	public void StealingTheGuardsGun () {
		GameObject employee = LevelScene.Make ("Employee", 0, 0, -5);
		employee.AddComponent<Animator> ();
		GameObject cutScene = LevelScene.Make ("GunStealingCutScene", 0, 0, 0, null, false);
		GunStealingFromGuard stealing = cutScene.AddComponent<GunStealingFromGuard> ();
		stealing.gameUI = s.inGameUI;
		stealing.guard = employee;
		stealing.player = s.player;
		stealing.fadeObj = LevelScene.Make ("Fade");
		stealing.fadeObj.AddComponent<PainFade> ();
		stealing.Description = LevelScene.Make ("Description", 0, 0, 0, null, false);
		Text description = LevelScene.Make ("DescriptionText", 0, 0, 0, stealing.Description).AddComponent<Text> ();
		stealing.enemyGenerator = LevelScene.Make ("EnemyGenerator", 0, 0, 0, null, false);
		// The cut scene hides the UI, freezes the player's position and turns him to −z.
		cutScene.SetActive (true);
		LevelScene.Run (0.02f);
		Assert.False (s.inGameUI.activeSelf);
		Assert.Equal (RigidbodyConstraints.FreezePosition, s.player.GetComponent<Rigidbody> ().constraints);
		Assert.True (Near (s.player.transform.forward, new Vector3 (0, 0, -1)));
		// At 2.5 s, AxisY is 1 and the player is near z = −1. At 4.1 s, both attack flags are set.
		// By 6.1 s, the employee is gone, the hero holds a rifle in combat state, and the
		// generator and description are on.
		LevelScene.Run (2.5f);
		Animator animator = s.player.GetComponent<Animator> ();
		Assert.Equal (1f, animator.GetFloat ("AxisY"));
		Assert.InRange (s.player.transform.position.z, -1.1f, -0.8f);
		LevelScene.Run (1.6f);
		Assert.True (animator.GetBool ("Attack2") && employee.GetComponent<Animator> ().GetBool ("attacked"));
		LevelScene.Run (2f);
		Assert.True (s.inGameUI.activeSelf);
		Assert.False (employee);
		HeroCtrl hero = s.player.GetComponent<HeroCtrl> ();
		Assert.Equal (HeroCtrl.BaseState.Combat, hero.baseState);
		Assert.Equal (HeroCtrl.WeaponState.Rifle, hero.weaponState);
		Assert.True (GameObject.Find ("Fade(Clone)"));
		Assert.True (stealing.enemyGenerator.activeSelf && stealing.Description.activeSelf);
		Assert.Equal ("Employee is running to hit the alarm. Kill him quickly", description.text);
		LevelScene.Run (2f);
		Assert.False (stealing.Description.activeSelf);
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void OpeningTheVaultCompletesTheLevel () {
		GameObject vault = Place ("VaultTrigger");
		OpenVaultGate gate = vault.AddComponent<OpenVaultGate> ();
		gate.btnVault = LevelScene.Make ("VaultButton", 0, 0, 0, null, false);
		gate.vaultCam = LevelScene.Make ("VaultCamera", 0, 0, 0, null, false);
		gate.bankVaultDoor = LevelScene.Make ("VaultDoor");
		Animator door = gate.bankVaultDoor.AddComponent<Animator> ();
		gate.GameManager = s.manager;
		LevelScene.Run (0.02f);
		Assert.False (door.enabled);
		// Entering shows the vault button and leaving hides it.
		MoveTo (s.player, vault);
		Assert.True (gate.btnVault.activeSelf);
		MoveTo (s.player, s.car);
		Assert.False (gate.btnVault.activeSelf);
		MoveTo (s.player, vault);
		// Open starts the push, hides the button and disables the trigger. About 2 s later the
		// vault camera and door animator come on, and 3 s after that the camera closes and the
		// level completes.
		gate.Open ();
		Assert.True (s.player.GetComponent<Animator> ().GetBool ("push"));
		Assert.False (gate.btnVault.activeSelf || vault.GetComponent<BoxCollider> ().enabled);
		LevelScene.Run (2.04f);
		Assert.True (gate.vaultCam.activeSelf && door.enabled);
		LevelScene.Run (3f);
		Assert.False (gate.vaultCam.activeSelf);
		Assert.True (sm.levelcomplete);
	}

	[Theory]
	[InlineData (6)]
	[InlineData (1)]
	public void DoorSoundGuidesOnlyOnLevelSix (int level) {
		sm.level = level;
		GameObject door = Place ("Door");
		AudioSource sound = door.AddComponent<AudioSource> ();
		FindingDoor finding = door.AddComponent<FindingDoor> ();
		// Only on level 6 are the sound and FindingDoor still enabled after about 2 s.
		LevelScene.Run (1f);
		Assert.Equal (1f, sound.volume);
		LevelScene.Run (1.06f);
		Assert.Equal (level == 6, sound.enabled && finding.enabled);
		sound.volume = 0.5f;
		// Each frame nearer the door at z = −20 adds 0.005 to the volume, and each frame farther
		// away takes 0.005 off. Ten steps in give 0.5 + 0.05 = 0.55, and four steps back give
		// 0.53.
		for (int i = 1; i <= 10; i++) {
			s.player.transform.position = new Vector3 (0, 0, -i);
			LevelScene.Run (0.02f);
		}
		Assert.Equal (level == 6 ? 0.55f : 0.5f, sound.volume, 3);
		for (int i = 9; i >= 6; i--) {
			s.player.transform.position = new Vector3 (0, 0, -i);
			LevelScene.Run (0.02f);
		}
		Assert.Equal (level == 6 ? 0.53f : 0.5f, sound.volume, 3);
	}

	[Fact]
	public void ReachingTheDoorCompletesTheLevelWithTimeLeftAndTheKillsMade () {
		GameObject door = Place ("Door");
		AudioSource sound = door.AddComponent<AudioSource> ();
		door.AddComponent<FindingDoor> ();
		sound.Play ();
		MoveTo (s.player, door);
		// With the timer off and the clock at 0, the door does not complete the level, even with a
		// kill made.
		sm.killCount = 1;
		sm.allowTimer = false;
		sm.Level_clockTime = 0f;
		MoveTo (s.player, s.car);
		MoveTo (s.player, door);
		Assert.False (sm.levelcomplete);
		// With 50 s left, the same approach stops the door sound and completes the level.
		sm.Level_clockTime = 50f;
		MoveTo (s.player, s.car);
		MoveTo (s.player, door);
		Assert.False (sound.isPlaying);
		Assert.True (sm.levelcomplete);
	}

	[Theory]
	[InlineData ("Player", true)]
	[InlineData ("Police", true)]
	[InlineData ("Untagged", false)]
	public void GateOpensForThePlayerOrPolice (string tag, bool opens) {
		GameObject gate = Place ("Gate");
		Animator animator = gate.AddComponent<Animator> ();
		animator.enabled = false;
		gate.AddComponent<GateOpen> ();
		// Only visitors tagged Player or Police enable the gate's animator.
		MoveTo (Trigger ("Visitor", s.car, tag), gate);
		Assert.Equal (opens, animator.enabled);
	}

	[Theory]
	[InlineData (1)]
	[InlineData (0)]
	public void FirstVehicleStopsToPickUpThePartner (int count) {
		GameObject pickup = Place ("Pickup");
		PickupPartner pickupPartner = pickup.AddComponent<PickupPartner> ();
		pickupPartner.partner = LevelScene.Make ("Partner", 0, 0, 100);
		pickupPartner.finalDestination = LevelScene.Make ("FinalDestination", 0, 0, 0, null, false);
		pickupPartner.count = count;
		Rigidbody body = s.car.GetComponent<Rigidbody> ();
		// The car arriving at 5 units per second is stopped, its controls are deactivated and its
		// position is frozen, and a Partner clone appears at (10, 0, −10).
		body.velocity = new Vector3 (0, 0, 5);
		MoveTo (s.car, pickup);
		Assert.Equal (Vector3.zero, body.velocity);
		Assert.False (s.car.GetComponent<ActiveCarControls> ().activate);
		Assert.Equal (RigidbodyConstraints.FreezePosition, body.constraints);
		Assert.True (Near (GameObject.Find ("Partner(Clone)").transform.position, new Vector3 (10, 0, -10)));
		// finalDestination turns on only when count is above 0.
		Assert.Equal (count > 0, pickupPartner.finalDestination.activeSelf);
		// A second vehicle entering adds no second partner, and the pickup is destroyed within 4
		// s.
		MoveTo (Trigger ("SecondCar", s.player, "Vehicle"), pickup);
		Assert.Single (Engine.Live ().FindAll (g => g.name == "Partner(Clone)"));
		LevelScene.Run (4f);
		Assert.False (pickup);
	}

	[Fact]
	public void KnifeTriggerPrintsWhatEntersIt () {
		GameObject knife = Place ("KnifeTrigger");
		knife.AddComponent<KnifeTrigger> ();
		// Moving the car in must print GetawayCar, the name of what entered.
		Assert.Contains ("GetawayCar", Printed (() => MoveTo (s.car, knife)));
	}
}
