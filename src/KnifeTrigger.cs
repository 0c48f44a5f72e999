/*
 * Logs the name of any collider entering this object's trigger.
 */
using UnityEngine;

public class KnifeTrigger : MonoBehaviour {

	void OnTriggerEnter (Collider other) {
		print (other.gameObject.name);
	}
}
