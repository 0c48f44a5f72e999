/*
 * Runs a scripted disarm cutscene. Controls are hidden and the player is frozen facing the guard;
 * after two seconds the player walks toward the guard each frame until within one unit. The hit
 * then plays the attack animations. Two seconds later the guard is removed, the hero switches to
 * combat with a rifle, the screen fades, enemies start spawning, and a message shows for two
 * seconds before timeScale is set to 1.
 */
using UnityEngine;
using System.Collections;

public class GunStealingFromGuard : MonoBehaviour {
	public GameObject gameUI;
	public GameObject guard;
	public GameObject player;
	public GameObject fadeObj;
	public GameObject Description;
	public GameObject enemyGenerator;
	private bool start;
	// Use this for initialization
	void Start () {
		TogglePlayerControls (false);
		SetPlayerAnimation (0);
		// Position stays frozen through the two-second delay, after which WaitForCutSceneStart
		// replaces this with a rotation-only freeze.
		player.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePosition;
		player.transform.LookAt (guard.transform);
		StartCoroutine (WaitForCutSceneStart (2));
	}

	// Update is called once per frame
	void Update () {
		if (start) {
			KickToGuard();
		}

	}

	void TogglePlayerControls(bool activate){
		gameUI.SetActive (activate);
	}

	void KickToGuard(){
		float player_guard_distance = Vector3.Distance (player.transform.position, guard.transform.position);
		if (player_guard_distance < 1f) {
			HitAnimation ();
		} else  {
			SetPlayerAnimation(1f);
			player.transform.LookAt(guard.transform);
			// The player moves straight at the guard at 2 units per second.
			player.transform.position = Vector3.MoveTowards(player.transform.position, 
			                                                guard.transform.position, Time.deltaTime * 2);
		}
	}

	void SetPlayerAnimation(float forward){
		player.GetComponent<Animator> ().SetFloat ("AxisY", forward);
		player.GetComponent<Animator> ().SetBool ("Sneaking", false);
	}

	void HitAnimation(){
		SetPlayerAnimation (0f);
		player.transform.LookAt (guard.transform);
		guard.transform.LookAt (player.transform);
		player.GetComponent<Animator> ().SetBool ("Attack2",true);
		guard.GetComponent<Animator> ().SetBool ("attacked", true);
		// Clearing start stops Update from calling this again, so the ending coroutine starts only
		// once.
		start = false;
		StartCoroutine (WaitForCutSceneEnding (2));
	}

	IEnumerator WaitForCutSceneEnding(float time){
		yield return new WaitForSeconds (time);
		TogglePlayerControls (true);
		player.GetComponent<Animator> ().SetBool ("Attack2",false);
		Destroy (guard);
		ActivateGun ();
		Fade ();
		enemyGenerator.SetActive (true);
		SetDescription (true);
		StartCoroutine (WaitForDescription (2));
	}

	IEnumerator WaitForCutSceneStart(float time){
		yield return new WaitForSeconds (time);
		start = true;
		player.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotation;
	}

	IEnumerator WaitForDescription(float time){
		yield return new WaitForSeconds (time);
		SetDescription (false);
		Time.timeScale = 1;
	}

	void Fade(){
		GameObject fade = Instantiate (fadeObj, transform.position, transform.rotation) as GameObject;
		fade.GetComponent<PainFade> ().FadeIn (Color.black, 1f);
		Destroy (fade, 2);
	}

	void SetDescription(bool activate){
		Description.SetActive (activate);
		Description.GetComponentInChildren<UnityEngine.UI.Text> ().text = "Employee is running to hit the alarm. Kill him quickly";
	}

	void ActivateGun(){
		HeroCtrl hero = player.GetComponent<HeroCtrl> ();
		hero.baseState = HeroCtrl.BaseState.Combat;
		hero.weaponState = HeroCtrl.WeaponState.Rifle;
	}
}
