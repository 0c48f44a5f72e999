/*
 * Drives combat in the level scene: the hero's strikes on the guard, the guard's return fire, the
 * kill that opens the end point, player damage and death, and the manager's timer and end states.
 * Tests set fields or move objects, advance simulated time with LevelScene.Run, and then check
 * health bars, animator flags, panels and the time scale. The guard, guardAnimator and hero
 * properties read s again on each access, so they follow whatever scene s currently holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : SceneTest {
	EnemyShooting guard { get { return s.guard.GetComponent<EnemyShooting> (); } }
	Animator guardAnimator { get { return s.guard.GetComponent<Animator> (); } }
	HeroCtrl hero { get { return s.player.GetComponent<HeroCtrl> (); } }

	/// <summary>
	/// Moving the weapon back and running again makes each strike a fresh entry into the guard's
	/// collider.
	/// </summary>
	void Strike (GameObject weapon, int times = 1) {
		Vector3 back = weapon.transform.position;
		for (int i = 0; i < times; i++) {
			MoveTo (weapon, s.guard);
			weapon.transform.position = back;
			LevelScene.Run (0.04f);
		}
	}

	[Fact]
	public void ExamplePlaysTheLevelThrough () {
		// Plays the whole example, then reads the scene it ended on.
		Program.Main ();
		s = LevelScene.current;
		Assert.Equal (1, s.manager.GetComponent<ScriptManager> ().killCount);
		Assert.False (s.guard);
		Assert.Equal ("Hideout", s.arrow.GetComponent<LookAt> ().currentTarget.name);
		Assert.True (s.completePanel.activeSelf);
	}

	[Fact]
	public void GuardTakesHitsFromTheHerosAttacks () {
		// The guard's bar falls by 0.2 for the cylinder, 0.15 for the hand and 0.3 for the knife,
		// giving 0.8, 0.65 and then 0.35.
		hero.doAtk1 = true;
		Strike (s.cylinder);
		Assert.True (guard.attacked);
		Assert.True (s.guard.GetComponent<ArmedEnemyShootingPoint> ().enabled);
		Assert.Equal (0.8f, guard.healthBar.transform.localScale.x, 3);
		hero.doAtk1 = false;
		hero.doAtk1Down = true;
		Strike (Trigger ("Hand", s.player, "PlayerHand"));
		Assert.Equal (0.65f, guard.healthBar.transform.localScale.x, 3);
		hero.doAtk1Down = false;
		// Both attack flags are off here, yet the knife still lands.
		Strike (Trigger ("knife", s.player));
		Assert.Equal (0.35f, guard.healthBar.transform.localScale.x, 3);
	}

	[Fact]
	public void WithoutAnAttackTheHerosHitsDoNothing () {
		// Without an attack flag neither hit counts, so the later cylinder hit under doAtk1 takes
		// the bar only to 0.8.
		Strike (s.cylinder);
		Strike (Trigger ("Hand", s.player, "PlayerHand"));
		Assert.False (guard.attacked);
		hero.doAtk1 = true;
		Strike (s.cylinder);
		Assert.Equal (0.8f, guard.healthBar.transform.localScale.x, 3);
	}

	[Theory]
	[InlineData (1, 1, 4)]
	[InlineData (2, 4, 9)]
	public void AttackedGuardShootsThePlayer (int level, int leastDamage, int mostDamage) {
		// The ranges are the percent of the player's bar that is lost. Level 1 expects 1 to 4
		// after the first second of fire and level 2 expects 4 to 9, and both double 2.3 s later.
		// For example, a bar of 0.97 rounds to 3.
		sm.level = level;
		Strike (Trigger ("knife", s.player));
		// After 2 s the guard is firing, faces −z and loops his shot sound, but the player's bar
		// is still full.
		LevelScene.Run (2f);
		Assert.False (s.sightCone.activeSelf);
		Assert.True (guardAnimator.GetBool ("shoot"));
		Assert.True (Near (s.guard.transform.forward, new Vector3 (0, 0, -1)));
		AudioSource sound = s.guard.GetComponent<AudioSource> ();
		Assert.True (sound.isPlaying && sound.loop && sound.clip == guard.shootSound);
		Assert.Equal (1f, PlayerHealthBar ());
		LevelScene.Run (1f);
		Assert.InRange (Math.Round ((1f - PlayerHealthBar ()) * 100f), leastDamage, mostDamage);
		LevelScene.Run (2.3f);
		Assert.InRange (Math.Round ((1f - PlayerHealthBar ()) * 100f), 2 * leastDamage, 2 * mostDamage);
	}

	[Theory]
	[InlineData ("out of range")]
	[InlineData ("running")]
	[InlineData ("line of fire blocked")]
	[InlineData ("player dead")]
	[InlineData ("level complete")]
	[InlineData ("level failed")]
	public void GuardDoesNotShoot (string when) {
		// Each case gives the guard one reason to hold fire, and only the dead player, hit for
		// 100, ends with an empty bar.
		switch (when) {
		case "out of range": s.player.transform.position = new Vector3 (0, 0, -25); break;
		case "running": guardAnimator.SetBool ("run_rifle", true); break;
		case "line of fire blocked": LevelScene.Box (LevelScene.Make ("Wall", 0, 0, 5), 4, 4, 1, false); break;
		case "player dead": s.player.SendMessage ("ApplyDamage", 100, SendMessageOptions.DontRequireReceiver); break;
		case "level complete": sm.LevelComplete (); break;
		case "level failed": sm.LevelFailed (); break;
		}
		Strike (Trigger ("knife", s.player));
		LevelScene.Run (3f);
		Assert.False (guardAnimator.GetBool ("shoot"));
		Assert.Equal (when == "player dead" ? 0f : 1f, PlayerHealthBar ());
	}

	[Fact]
	public void LastRequiredKillOpensTheEndPointAndPlaysTheCutScene () {
		// The fifth knife strike kills, and the sixth shows that a dead guard is not counted
		// twice.
		GameObject knife = Trigger ("knife", s.player);
		Strike (knife, 4);
		Assert.False (s.endPoint.activeSelf);
		Strike (knife);
		Assert.True (guardAnimator.GetBool ("die"));
		Assert.Equal (1, sm.killCount);
		Assert.True (s.endPoint.activeSelf && sm.EndPointParticles.activeSelf);
		Strike (knife);
		Assert.Equal (1, sm.killCount);
		// Half a second after the kill, the cut camera follows the guard at 1.5, 1 and 180 with
		// time at 0.6. By 5.5 s it is back on the player's Origin at 1, 0.5 and 0, and the body
		// goes about 2 s later.
		LevelScene.Run (0.5f);
		SmoothFollow follow = s.cutCam.GetComponent<SmoothFollow> ();
		Assert.Equal (0.6f, Time.timeScale);
		Assert.True (guard.incomingEffect.activeSelf);
		Assert.Equal (new object[] { s.guard.transform, 1.5f, 1f, 180f }, new object[] { follow.target, follow.distance, follow.height, follow.angle });
		LevelScene.Run (5f);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (guard.incomingEffect.activeSelf);
		Assert.Equal (new object[] { s.player.transform.FindChild ("Origin"), 1f, 0.5f, 0f }, new object[] { follow.target, follow.distance, follow.height, follow.angle });
		Assert.True (s.guard);
		LevelScene.Run (2.1f);
		Assert.False (s.guard);
	}

	[Fact]
	public void EarlierKillOnlyRemovesTheBody () {
		// With two kills required, one kill removes the body without opening the end point or
		// slowing time.
		sm.totalKillCount = 2;
		Strike (Trigger ("knife", s.player), 5);
		Assert.Equal (1, sm.killCount);
		LevelScene.Run (5f);
		Assert.False (s.guard);
		Assert.False (s.endPoint.activeSelf);
		Assert.Equal (1f, Time.timeScale);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void PoliceSquadSpawnsAtItsPoints (bool enableAI) {
		// The hidden scene guard serves as the template, and the generator starts inactive so its
		// fields are set before it runs. Two of the three spawn points are used, and the second
		// clone takes Spawn1's place and rotation.
		s.guard.SetActive (false);
		GameObject generator = LevelScene.Make ("EnemyGenerator", 0, 0, 0, null, false);
		GeneratePolice police = generator.AddComponent<GeneratePolice> ();
		police.ObjectToGenerate = s.guard;
		police.totalCount = 2;
		police.EnableAI = enableAI;
		police.spawnPoints = new Transform[] { LevelScene.Make ("Spawn0", 3, 0, 12).transform, LevelScene.Make ("Spawn1", -3, 0, 12).transform, LevelScene.Make ("Spawn2", 0, 0, 20).transform };
		police.spawnPoints [1].rotation = Quaternion.AngleAxis (90f, Vector3.up);
		generator.SetActive (true);
		List<GameObject> squad = Engine.Live ().FindAll (g => g.name == "Guard(Clone)");
		Assert.Equal (2, squad.Count);
		Assert.True (Near (squad [1].transform.position, police.spawnPoints [1].position));
		Assert.Equal (police.spawnPoints [1].rotation, squad [1].transform.rotation);
		LevelScene.Run (0.54f);
		// Only with EnableAI are the clones engaged within 0.54 s and the player hurt within 3 s
		// more.
		Assert.Equal (enableAI, squad [0].GetComponent<EnemyShooting> ().attacked);
		Assert.Equal (enableAI, squad [0].GetComponent<ArmedEnemyShootingPoint> ().enabled);
		LevelScene.Run (3f);
		Assert.Equal (enableAI, PlayerHealthBar () < 1f);
	}

	[Fact]
	public void PlayerIsHurtByStickAndShots () {
		// The stick costs 0.02 and ApplyDamage 10 costs 0.1 more: 1 − 0.02 − 0.1 = 0.88.
		PlayerHealth health = s.player.GetComponent<PlayerHealth> ();
		MoveTo (Trigger ("Stick", s.car, "Stick"), s.player);
		Assert.Equal (0.98f, PlayerHealthBar (), 3);
		Assert.True (s.player.GetComponent<Animator> ().GetBool ("hit"));
		AudioSource sound = s.player.GetComponent<AudioSource> ();
		Assert.True (sound.isPlaying && sound.clip == health.hitSounds [0]);
		Assert.True (GameObject.Find ("Blood(Clone)"));
		LevelScene.Run (2f);
		Assert.False (GameObject.Find ("Blood(Clone)"));
		s.player.SendMessage ("ApplyDamage", 10, SendMessageOptions.DontRequireReceiver);
		Image bloodScreen = health.bloodTexture.GetComponent<Image> ();
		Assert.True (bloodScreen.enabled);
		LevelScene.Run (0.54f);
		Assert.False (bloodScreen.enabled);
		Assert.Equal (0.88f, PlayerHealthBar (), 3);
	}

	[Fact]
	public void PlayerDiesOnceAndTheLevelFails () {
		Animator animator = s.player.GetComponent<Animator> ();
		animator.SetBool ("Attack1", true);
		s.player.SendMessage ("ApplyDamage", 150, SendMessageOptions.DontRequireReceiver);
		Assert.True (animator.GetBool ("Dead"));
		Assert.False (animator.GetBool ("Attack1"));
		Assert.True (sm.levelfailed);
		// Forcing Dead back to false and then hurting the player again checks that death is
		// handled once.
		animator.SetBool ("Dead", false);
		s.player.SendMessage ("ApplyDamage", 5, SendMessageOptions.DontRequireReceiver);
		Assert.False (animator.GetBool ("Dead"));
		LevelScene.Run (2.1f);
		Assert.True (s.failedPanel.activeSelf);
		Assert.Equal (new[] { "ShowInterstitial 5" }, ConsoliAds.Instance.calls);
		Assert.Equal (0f, Time.timeScale);
	}

	[Fact]
	public void HealthIsKeptOnlyIntoTheShowroom () {
		// The damage survives the reload run under the showroom scene name, leaving 0.9, and the
		// next reload starts at full health.
		s.player.SendMessage ("ApplyDamage", 10, SendMessageOptions.DontRequireReceiver);
		s = LevelScene.Play (1);
		Engine.sceneName = "showroom";
		LevelScene.Run (0.02f);
		Assert.Equal (0.9f, PlayerHealthBar (), 3);
		s = LevelScene.Play (1);
		LevelScene.Run (0.02f);
		Assert.Equal (1f, PlayerHealthBar ());
		// New damage does not update a hidden slider.
		s.player.GetComponent<PlayerHealth> ().playerHealthslider.gameObject.SetActive (false);
		s.player.SendMessage ("ApplyDamage", 10, SendMessageOptions.DontRequireReceiver);
		LevelScene.Run (0.02f);
		Assert.Equal (1f, PlayerHealthBar ());
	}

	[Fact]
	public void SneakingOffTheGuardEngagesOnlyWhenHisConeSpotsThePlayer () {
		PlayerSneaking sneaking = s.player.GetComponent<PlayerSneaking> ();
		// Sneaking sets the animator flag while sneak stays false. From (10, 0, 5) the stabbed
		// guard holds fire, but at the origin he fires within 0.1 s.
		sneaking.ToggleSneaking ();
		Assert.True (s.player.GetComponent<Animator> ().GetBool ("Sneaking"));
		Assert.False (sneaking.sneak);
		s.player.transform.position = new Vector3 (10, 0, 5);
		Strike (Trigger ("knife", s.player));
		LevelScene.Run (1f);
		Assert.False (guardAnimator.GetBool ("shoot"));
		s.player.transform.position = Vector3.zero;
		LevelScene.Run (0.1f);
		Assert.True (guardAnimator.GetBool ("shoot"));
	}

	[Fact]
	public void ManagerTimerCountsDownAndFailsTheLevel () {
		Assert.Equal (sm.Objective [1], sm.ObjectiveText.text);
		sm.Level_clockTime = 83.7f;
		LevelScene.Run (0.02f);
		// The 83.68 s left after one frame reads as 1 min 23 s.
		Assert.Equal ("01:23", sm.timerText.text);
		Assert.True (sm.Level_clockTime < 83.7f);
		sm.Level_clockTime = 22.9f;
		LevelScene.Run (0.04f);
		Assert.True (sm.timerTickSound.activeSelf);
		// Once switched off, the tick stays off, so it is not forced on each frame.
		sm.timerTickSound.SetActive (false);
		LevelScene.Run (0.04f);
		Assert.False (sm.timerTickSound.activeSelf);
		sm.explode = true;
		sm.timerTickSound.SetActive (true);
		sm.Level_clockTime = 1.02f;
		// With explode set, reaching zero shows the explosion, and the failed panel follows about
		// 2 s later.
		LevelScene.Run (0.1f);
		Assert.True (sm.explosion.activeSelf);
		Assert.False (sm.timerTickSound.activeSelf);
		Assert.False (s.failedPanel.activeSelf);
		LevelScene.Run (2.1f);
		Assert.True (s.failedPanel.activeSelf);
	}

	[Fact]
	public void ManagerCompletesTheLevelOnce () {
		sm.LevelComplete ();
		Assert.True (sm.levelcomplete);
		Assert.False (sm.allowTimer);
		// After LevelComplete, a LevelFailed call is ignored and a second LevelComplete adds no
		// second interstitial.
		sm.LevelFailed ();
		sm.LevelComplete ();
		Assert.False (sm.levelfailed);
		LevelScene.Run (2.1f);
		Assert.True (s.completePanel.activeSelf);
		Assert.False (s.failedPanel.activeSelf);
		Assert.Equal (new[] { "ShowInterstitial 4" }, ConsoliAds.Instance.calls);
	}
}
