/*
 * Drives scene flow through Time.timeScale and panel toggles. Start freezes time behind the brief
 * panel, and HintOk or StartLevel unfreezes it with the in-game UI shown. Pause and resume switch
 * timeScale and the camera's AudioListener. Completion or failure freezes the vehicle, shows the
 * result panel and an interstitial ad, then stops time. Scene loads set timeScale back to 1 first,
 * because it carries over between scenes. It has its own countdown that mirrors ScriptManager's.
 */
using UnityEngine;
using System.Collections;

public class UIController : MonoBehaviour {
	private float setTimeScale=0f;
	public GameObject InGameUI, PausePanel, LevelCompleteP, LevelFailedP,briefPanel,loading;
	/// <summary>
	/// Static, so the value survives scene loads; LoadNextLevel sets it and Start clears it.
	/// </summary>
	public static bool backFromGame = false;

	//timer variables
	public UnityEngine.UI.Text timerText;
	public float Level_clockTime;
	public bool allowTimer;

	public bool ended;
	
	int LevelNumber;
	// Use this for initialization
	void Start () {
		
		StartGame();
		backFromGame = false;
		
	}
	
	public void StartGame()
	{
		// A timeScale of 0 freezes physics and scaled time until HintOk or StartLevel.
		Time.timeScale=0;
		briefPanel.SetActive(true);
	}
	
	void CancelBanner()
	{
	}
	
	// Update is called once per frame
	void Update () {
		if(allowTimer)
		{
			LevelTimer();
			if(Level_clockTime < 1)
			{
				
				if(ended == false)
					StartCoroutine(LevelFailed(2f));
				
				allowTimer = false;
			}	
		}
		
	}
	
	public void HintOk()
	{
		GetComponent<AudioSource>().Play();
		Time.timeScale = 1f;
		InGameUI.SetActive(true);
		StartLevelsub();

		briefPanel.SetActive(false);
	}
	public void StartLevel(){
		GetComponent<AudioSource>().Play();
		Time.timeScale = 1f;
		InGameUI.SetActive(true);
		StartLevelsub();
		
		
	}
	
	/// <summary>
	/// Pauses and unpauses within one call, so the net result is timeScale 1, in-game UI on and the
	/// pause panel off.
	/// </summary>
	public void StartLevelsub()
	{
		Time.timeScale = 0f;
		InGameUI.SetActive(false);
		PausePanel.SetActive(true);
		Time.timeScale = 1f;
		InGameUI.SetActive(true);
		PausePanel.SetActive(false);
	}
	
	public void PauseGame()
	{
		GetComponent<AudioSource>().Play();
		ConsoliAds.Instance.ShowInterstitial (3);
		ConsoliAds.Instance.LogScreen ("Paused");
		Time.timeScale = 0f;
		// Turning off the listener silences all audio while paused, and ResumeGame turns it back
		// on.
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioListener> ().enabled = false;
		InGameUI.SetActive(false);
		PausePanel.SetActive(true);
	}
	
	public void ResumeGame()
	{
		GetComponent<AudioSource>().Play();
		Time.timeScale=1f;
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioListener> ().enabled = true;
		InGameUI.SetActive(true);
		PausePanel.SetActive(false);
	}
	
	public void Restart()
	{
		loading.SetActive(true);
		GetComponent<AudioSource>().Play();
		Time.timeScale=1f;
		// Reloads the active scene, with timeScale already reset because the paused value would
		// carry over.
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void BackToMM()
	{
		GetComponent<AudioSource>().Play();
		
		Time.timeScale=1f;
		Application.LoadLevel(0);
	}
	
	public void LoadNextLevel()
	{
		
		Time.timeScale=1f;
		loading.SetActive(true);
		backFromGame = true;
		Application.LoadLevel(1);
		
	}
	
	public void LevelComlete()
	{
		
		StopCar ();
		// Stores a persistent flag of 1 under "DriveDone".
		PlayerPrefs.SetInt("DriveDone", 1);
		LevelCompleteP.SetActive(true);
		InGameUI.SetActive(false);
		ConsoliAds.Instance.ShowInterstitial (4);
		Time.timeScale = 0f;
	}
	
	public void LevelTimer ()
	{
		if (Level_clockTime > 0)
		{
			Level_clockTime -= Time.deltaTime;
		}
		
		// Same mm:ss math as ScriptManager.LevelTimer, for example 75.4 gives "01:15".
		int seconds = (int) Level_clockTime % 60;
		int min = (int)Level_clockTime / 60;
		timerText.text=min.ToString("00")+":"+seconds.ToString("00");
		
	}
	
	
	public IEnumerator LevelFailed(float wait)
	{ 		StopCar ();
		InGameUI.SetActive(false);
		yield return new WaitForSeconds(wait);
		LevelFailedP.SetActive(true);
		ConsoliAds.Instance.ShowInterstitial (5);
		Time.timeScale = 0f;
	}
	void StopCar()
	{
		// FreezeAll locks every position and rotation axis; an object tagged "Vehicle" with a
		// Rigidbody must exist.
		GameObject.FindGameObjectWithTag ("Vehicle").GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
	}
}
