/*
 * Runs the level countdown and settles the level's outcome. While allowTimer is on, Update ticks
 * the clock and shows it as mm:ss. The tick sound starts at 0:22. Under one second, the explosion
 * is enabled if set, and failure starts. LevelComplete and LevelFailed share the ended flag, so
 * only the first outcome proceeds. Each stops the timer, waits, then hands off to UIController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScriptManager : MonoBehaviour {
	public Text ObjectiveText;
	public GameObject UIController;
	public GameObject player;
	public GameObject[] Levels;
	public string[] Objective;
	public GameObject StartPoint;
	public GameObject EndPoint;
	public GameObject EndPointParticles;
	public int CurrentLevelNum;
	// The level being played, set in the scene.
	public int level;

	private bool timeLowSoundStarted;
	public GameObject timerTickSound;


	public bool explode;
	public GameObject explosion;
	private bool exploded;

	//timer variables
	public Text timerText;
	public float Level_clockTime;
	public bool allowTimer;

	public bool ended;

	//enemy variables
	[HideInInspector]
	public int levelEnemies;
	public int enemiesDefeated;

	public bool completeIfEnemiesDefeated;

	public int killCount;
	public int totalKillCount;
	[HideInInspector]
	public bool levelcomplete;
	[HideInInspector]
	public bool levelfailed;


	public Text CountText;

	


	// Use this for initialization
	void Awake () {

		print ("time "+Time.timeScale);
		player = GameObject.FindGameObjectWithTag ("Player");
		CurrentLevelNum = 1;
		// CurrentLevelNum is 1, so Objective needs at least two entries.
		ObjectiveText.text = Objective[CurrentLevelNum];
		timeLowSoundStarted = false;

	
		ended = false;
	}
	
	// Update is called once per frame
	void Update () {

		if(allowTimer)
		{
			LevelTimer();
			// A check of under one second matches the display, since 0.9 already shows as 00:00.
			if(Level_clockTime < 1)
			{

				// exploded keeps the explosion from being re-enabled on later frames.
				if(explode && !exploded)
				{
					explosion.SetActive(true);
					exploded = true;
				}


				if(!ended)
					StartCoroutine(LevelFailed(2f));

				timerTickSound.SetActive(false);

				allowTimer = false;
			}	
		}
	}

	IEnumerator DisableAllAudio()
	{
		yield return new WaitForSeconds (3);
		GameObject.FindGameObjectWithTag ("MainCamera").SetActive (false);
	}

	public IEnumerator LevelComplete(float delayTime)
	{

		// The check and the flag are set before the yield, so a second call during the wait
		// returns at once.
		if(ended == false)
		{
			Debug.Log("LevelCompleeeeete");
			ended = true;
			levelcomplete = true;
			
			allowTimer = false;
			yield return new WaitForSeconds(delayTime);
			this.UIController.GetComponent<UIController>().LevelComlete();
		}
	}

	public IEnumerator LevelFailed(float delayTime)
	{

		if(ended == false)
		{
			ended = true;
			levelfailed = true;
			
			allowTimer = false;
			yield return new WaitForSeconds(delayTime);
			// Starts UIController's coroutine on this component with zero delay, because the delay
			// was already spent here.
			StartCoroutine(this.UIController.GetComponent<UIController>().LevelFailed(0f));
		}
	}

	/// <summary>
	/// Lets callers that can't start coroutines trigger the two-second outcome.
	/// </summary>
	public void LevelComplete()
	{
		StartCoroutine(LevelComplete(2f));
	}

	public void LevelFailed()
	{
		StartCoroutine(LevelFailed(2f));
	}

	public void LevelTimer ()
	{
		if (Level_clockTime > 0)
		{
			Level_clockTime -= Time.deltaTime;
		}
		
		// The cast applies before % and /, for example 125.7 becomes 125, giving 5 seconds and 2
		// minutes and the text "02:05".
		int seconds = (int) Level_clockTime % 60;
		int min = (int)Level_clockTime / 60;

		// An exact match on 22 works because it is checked every frame, and the flag fires the
		// sound only once.
		if(min==0 && seconds == 22 && timeLowSoundStarted == false)
		{
			timeLowSoundStarted = true;
			timerTickSound.SetActive(true);

		}

		timerText.text=min.ToString("00")+":"+seconds.ToString("00");
	}
}
