/*
 * Shows a vault button while the Player-tagged object stands in this trigger and hides it when the
 * player leaves. Open plays the player's push animation and switches this trigger off. Two seconds
 * later it shows the vault camera and starts the door animation. Three seconds after that it hides
 * the camera and reports level complete to ScriptManager.
 */
using System;
using UnityEngine;
using System.Collections;
public class OpenVaultGate : MonoBehaviour {
	public GameObject btnVault;
	public GameObject vaultCam;
	public GameObject bankVaultDoor;
	public GameObject GameManager;
	GameObject Player;
	void Start () {
		// The door Animator stays off until WaitForVaultView enables it, so the door does not
		// animate at scene start.
		bankVaultDoor.GetComponent<Animator> ().enabled = false;
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.tag.Equals ("Player")) {
			Player = other.gameObject;
			btnVault.SetActive (true);
		}
	}
	void OnTriggerExit(Collider other)
	{
		if (other.tag.Equals ("Player")) {
			btnVault.SetActive (false);
		}
	}
	public void Open()
	{
		// Player is only set in OnTriggerEnter, so Open must follow a player's entry into the
		// trigger.
		Player.GetComponent<Animator> ().SetTrigger ("push");
		btnVault.SetActive (false);
		// With the collider off, no further enter or exit events can show or hide the button
		// again.
		GetComponent<BoxCollider> ().enabled = false;
		StartCoroutine (WaitForVaultView (2f));
	}
	IEnumerator WaitForVaultView(float time)
	{
		yield return new WaitForSeconds (time);
		vaultCam.SetActive (true);
		bankVaultDoor.GetComponent<Animator> ().enabled = true;
		yield return new WaitForSeconds (3f);
		vaultCam.SetActive (false);
		GameManager.GetComponent<ScriptManager> ().LevelComplete ();
	}
}
