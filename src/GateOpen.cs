/*
 * Starts the gate's Animator when a Player- or Police-tagged collider enters.
 */
using UnityEngine;

public class GateOpen : MonoBehaviour {
	
	void OnTriggerEnter(Collider other) {
		print (other.gameObject.name);
		if (other.tag.Equals ("Player") || other.CompareTag ("Police")) {
			GetComponent<Animator>().enabled = true;
		}
	}

}
