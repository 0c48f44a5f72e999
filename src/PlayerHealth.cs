/*
 * Keeps player health in a static field that outlives scene loads. Start resets it to 100 in every
 * scene except "showroom". A collider tagged Stick costs 2 health per hit and triggers the hit
 * animation, a random sound and blood. Die runs only once, guarded by the die flag, and reports
 * LevelFailed.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour {
	[HideInInspector]
	public bool die;
	public AudioClip[] hitSounds;
	public Slider playerHealthslider;
	public GameObject bloodTexture;
	public GameObject bloodObj;
	public GameObject gameManager;
	bool canHit = true;
	static float playerHealth = 100;
	void Start()
	{
		if (!SceneManager.GetActiveScene ().name.Equals ("showroom")) {
			playerHealth = 100;
		}

	}
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag.Equals ("Stick")) {
			ApplyDamage ();
		}
	}
	// Update is called once per frame
	void Update () {
		if (playerHealthslider.gameObject.activeSelf)
		playerHealthslider.value = playerHealth / 100;
	}
	void ApplyDamage(float damage)
	{
		playerHealth -= damage;
		if (playerHealth <= 0)
			Die ();
		bloodTexture.GetComponent<Image> ().enabled = true;
		StartCoroutine (WaitForBloodyScreen(0.5f));
	}
	void ApplyDamage()
	{
		// From 100, it takes 50 Stick hits to reach 0.
		playerHealth -= 2f;
		if (playerHealth <= 0) {
			Die ();
			// Returning here means a dead player gets no hit animation, sound or blood.
			return;
		}
		GetComponent<Animator> ().SetTrigger ("hit");
		HitSound ();
		BloodEffect ();
	}
	void Die()
	{
		if (!die) {
			// Clamping to 0 keeps the slider at empty instead of a negative fraction.
			playerHealth = 0;
			GetComponent<Animator> ().SetBool ("Attack1", false);
			GetComponent<Animator> ().SetBool ("Dead", true);
			die = true;
			gameManager.GetComponent<ScriptManager> ().LevelFailed ();
		}
	}
	IEnumerator WaitForBloodyScreen(float time)
	{
		//wait for the secs given in the time variable
		yield return new WaitForSeconds (time);
		bloodTexture.GetComponent<Image> ().enabled = false;
	}
	void BloodEffect()
	{
		// The blood prefab spawns 1.3 units above the player and is destroyed after 2 seconds.
		GameObject obj = Instantiate (bloodObj, transform.position + new Vector3 (0, 1.3f, 0), transform.rotation) as GameObject;
		Destroy (obj, 2);
	}
	void HitSound()
	{
		AudioSource aud = GetComponent<AudioSource> ();
		aud.clip = hitSounds [UnityEngine.Random.Range (0, hitSounds.Length)];
		aud.Play ();
	}
}
