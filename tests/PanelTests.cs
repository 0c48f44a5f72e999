/*
 * Exercises the UI controller and the menu's loading screen: the briefing freeze, pause and
 * resume, scene changes, the controller's own countdown and its complete panel. Ad requests are
 * checked through the call log, and Time.timeScale shows what each panel freezes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : SceneTest {
	AudioSource click { get { return s.ui.GetComponent<AudioSource> (); } }

	[Fact]
	public void BriefingFreezesTheGameUntilItIsClosed () {
		UIController.backFromGame = true;
		s = LevelScene.Play (1);
		LevelScene.Run (0.02f);
		Assert.Equal (0f, Time.timeScale);
		Assert.True (s.brief.activeSelf);
		// The flag is cleared within one frame of loading.
		Assert.False (UIController.backFromGame);
		// StartLevel restores time and shows the in-game UI, but the brief stays up until HintOk.
		s.ui.GetComponent<UIController> ().StartLevel ();
		Assert.True (click.isPlaying && s.inGameUI.activeSelf && s.brief.activeSelf);
		Assert.False (s.pausePanel.activeSelf);
		Assert.Equal (1f, Time.timeScale);
		s.ui.GetComponent<UIController> ().HintOk ();
		Assert.False (s.brief.activeSelf);
	}

	[Fact]
	public void PauseAndResume () {
		AudioListener listener = GameObject.Find ("Main Camera").GetComponent<AudioListener> ();
		// The click is stopped first, so isPlaying proves that the next action played it.
		click.Stop ();
		uic.PauseGame ();
		Assert.True (click.isPlaying && s.pausePanel.activeSelf);
		// Pausing records an interstitial and then a screen log.
		Assert.Equal (new[] { "ShowInterstitial 3", "LogScreen Paused" }, ConsoliAds.Instance.calls);
		Assert.Equal (0f, Time.timeScale);
		Assert.False (listener.enabled || s.inGameUI.activeSelf);
		click.Stop ();
		uic.ResumeGame ();
		Assert.True (click.isPlaying && listener.enabled && s.inGameUI.activeSelf);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (s.pausePanel.activeSelf);
	}

	[Fact]
	public void LeavingTheLevelLoadsTheSceneAskedFor () {
		GameObject loading = s.loading;
		// Restart must reset the zero time scale to 1 before it reloads level 1.
		Time.timeScale = 0f;
		uic.Restart ();
		Assert.True (loading.activeSelf);
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (1, Application.loadedLevel);
		LevelScene.Run (0.02f);
		Assert.True (LevelScene.current.brief.activeSelf);
		LevelScene.current.ui.GetComponent<UIController> ().BackToMM ();
		Assert.Equal (0, Application.loadedLevel);
		Assert.NotNull (LevelScene.current.loadingScreen);
		s = LevelScene.Play (1);
		LevelScene.Run (0.02f);
		s.ui.GetComponent<UIController> ().LoadNextLevel ();
		// LoadNextLevel sets backFromGame, and the next frame clears it.
		Assert.True (s.loading.activeSelf && UIController.backFromGame);
		Assert.Equal (1, Application.loadedLevel);
		LevelScene.Run (0.02f);
		Assert.False (UIController.backFromGame);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void PanelTimerFailsTheLevelUnlessEnded (bool ended) {
		uic.ended = ended;
		uic.allowTimer = true;
		uic.Level_clockTime = 65.5f;
		LevelScene.Run (0.02f);
		// The 65.48 s left after one frame reads as 1 min 5 s.
		Assert.Equal ("01:05", uic.timerText.text);
		Assert.True (uic.Level_clockTime < 65.5f);
		uic.Level_clockTime = 1.01f;
		// Starting from 1.01 s, this run reaches zero. Without ended, the car freezes and the UI
		// hides, and the failed panel follows 2 s later.
		LevelScene.Run (0.04f);
		Assert.Equal (!ended, s.car.GetComponent<Rigidbody> ().constraints == RigidbodyConstraints.FreezeAll);
		Assert.Equal (ended, s.inGameUI.activeSelf);
		Assert.False (s.failedPanel.activeSelf);
		LevelScene.Run (2f);
		Assert.Equal (!ended, s.failedPanel.activeSelf);
		// With ended set, no ad is requested and time keeps running.
		Assert.Equal (ended ? new string[0] : new[] { "ShowInterstitial 5" }, ConsoliAds.Instance.calls);
		Assert.Equal (ended ? 1f : 0f, Time.timeScale);
	}

	[Fact]
	public void LevelCompletePanel () {
		// Resetting DriveDone first proves that LevelComlete writes the 1.
		PlayerPrefs.SetInt ("DriveDone", 0);
		uic.LevelComlete ();
		Assert.Equal (RigidbodyConstraints.FreezeAll, s.car.GetComponent<Rigidbody> ().constraints);
		Assert.Equal (1, PlayerPrefs.GetInt ("DriveDone"));
		Assert.True (s.completePanel.activeSelf);
		Assert.False (s.inGameUI.activeSelf);
		Assert.Equal (new[] { "ShowInterstitial 4" }, ConsoliAds.Instance.calls);
		Assert.Equal (0f, Time.timeScale);
	}

	[Fact]
	public void LoadingScreenPlaysItsSoundsAndHandsOverToTheMenu () {
		LoadingTimer.iterator = 0;
		s = LevelScene.Play (0);
		LevelScene.Run (0.02f);
		Assert.True (s.loadingScreen.activeSelf);
		LoadingTimer timer = GameObject.Find ("LoadingAnimation").GetComponent<LoadingTimer> ();
		AudioSource audio = timer.GetComponent<AudioSource> ();
		timer.Sound1 ();
		Assert.True (audio.isPlaying);
		timer.Sound2 ();
		Assert.Same (timer.Sound, audio.clip);
		timer.SlowVolume ();
		Assert.Equal (0.3f, audio.volume);
		timer.Stop ();
		Assert.False (audio.isPlaying);
		// EndAnimation requests a banner and an interstitial, hides the screen, starts the menu
		// music and advances the iterator from 0 to 1.
		timer.EndAnimation ();
		Assert.Equal (new[] { "ShowBanner 9", "ShowInterstitial 0" }, ConsoliAds.Instance.calls);
		Assert.False (s.loadingScreen.activeSelf);
		Assert.True (s.menuSound.activeSelf && s.menuSound.GetComponent<AudioSource> ().isPlaying);
		Assert.Equal (1, LoadingTimer.iterator);
	}

	[Theory]
	[InlineData (1, true)]
	[InlineData (2, false)]
	public void MenuBuiltAgainSkipsTheLoadingScreenOnlyAtCountOne (int count, bool skips) {
		// A count of 1 skips the screen and requests the ads at once, while 2 shows the screen and
		// requests nothing yet.
		LoadingTimer.iterator = count;
		s = LevelScene.Play (0);
		LevelScene.Run (0.02f);
		Assert.Equal (skips, !s.loadingScreen.activeSelf);
		Assert.Equal (skips ? new[] { "ShowBanner 9", "ShowInterstitial 0" } : new string[0], ConsoliAds.Instance.calls);
	}

	[Fact]
	public void RewardedVideoCallbackWritesItsMessage () {
		s = LevelScene.Play (0);
		RewardedVideoCallBack callBack = s.rewarded.GetComponent<RewardedVideoCallBack> ();
		// The message must be both printed and shown in the rewarded text.
		Assert.Contains ("In My Rewarded Complete Method", Printed (callBack.OnRewardedComplete));
		Assert.Equal ("In My Rewarded Complete Method", callBack.rewardedText.text);
	}
}
