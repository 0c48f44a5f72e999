using UnityEngine;

/// <summary>
/// A guard's sight cone, a trigger child of the guard: spotted while the player is inside it.
/// </summary>
public class PoliceSight : MonoBehaviour {
	public bool spotted;

	void OnTriggerEnter (Collider other) {
		if (other.tag.Equals ("Player"))
			spotted = true;
	}

	void OnTriggerExit (Collider other) {
		if (other.tag.Equals ("Player"))
			spotted = false;
	}
}
