/*
 * Acts as the level exit and as an audio guide. After two seconds it stays enabled only on level 6
 * and records the player's starting distance. Each frame it then raises its volume as the player
 * closes in, and touching it completes the level while the clock runs and all required kills are
 * done.
 */
using UnityEngine;
using System.Collections;

public class FindingDoor : MonoBehaviour {
	private GameObject player;
	private GameObject manager;
	private float StartDistance;
	private float lastDist;
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		manager = GameObject.Find ("GameManager");
		StartCoroutine (WaitForPlayerStarting (2));
	}

	// Update is called once per frame
	void Update () {
		CheckDistance ();
	}

	void OnTriggerEnter(Collider other){
		ScriptManager mgr = manager.GetComponent<ScriptManager> ();
		if (other.tag.Equals ("Player") && mgr.Level_clockTime > 0 && mgr.killCount >= mgr.totalKillCount) {
			GetComponent<AudioSource> ().Stop();
			mgr.LevelComplete();
		}
	}

	void CheckDistance(){
		// StartDistance stays zero until the coroutine sets it, so the volume does not change
		// before then.
		if(!player || StartDistance.Equals(0)) return;
		float currentDist = Vector3.Distance (transform.position, player.transform.position);
		if (currentDist.Equals (lastDist))return;
		// Inside the starting distance, volume rises 0.005 when the player is nearer than last
		// frame and falls otherwise. For example, with a start of 20, a last distance of 15 and a
		// current one of 14, it rises. Beyond the starting distance, volume only falls.
		if (currentDist - StartDistance  < 0) {
			if(currentDist < lastDist)
				AdjustVolume(0.005f);
			else
				AdjustVolume(-0.005f);
			lastDist = currentDist;
		} else {
			AdjustVolume(-0.005f);
		}
		lastDist = currentDist;
	}

	void AdjustVolume(float vol){
		GetComponent<AudioSource> ().volume += vol;
	}

	IEnumerator WaitForPlayerStarting(float time){
		yield return new WaitForSeconds (time);
		if (manager.GetComponent<ScriptManager> ().level.Equals (6)) {
			ActivateComponents(true);
		} else {
			ActivateComponents(false);
		}
		if (player) {
			StartDistance = Vector3.Distance (transform.position, player.transform.position);
		}
	}
	void ActivateComponents(bool on){
		GetComponent<AudioSource> ().enabled = on;
		GetComponent<FindingDoor>().enabled = on;
	}
}
