/*
 * When a Player-tagged collider enters the trigger, the player is moved to the bank entrance
 * behind a one-second black fade, and the optional cutscene object is shown.
 */
using UnityEngine;

public class EnterBank : MonoBehaviour {

	public GameObject entrance;
	public GameObject fadeObj;
	public GameObject bankCutSceneObj;
	private bool isTriggered;

	void OnTriggerEnter (Collider other) {
		if (other.tag.Equals ("Player") && !isTriggered) {
				EnterBankArea (other.gameObject);			
		}
	}

	void EnterBankArea(GameObject player){
		Fade ();
		player.transform.position = entrance.transform.position;
		if(bankCutSceneObj)
			bankCutSceneObj.SetActive(true);
		// Destroying the trigger keeps the move from repeating.
		Destroy(gameObject);
	}

	void Fade(){
		GameObject fade = Instantiate (fadeObj, transform.position, transform.rotation) as GameObject;
		fade.GetComponent<PainFade> ().FadeIn (Color.black, 1f);
		Destroy (fade, 2);
	}
}
