/*
 * Writes the current sneak value to the Animator, then flips it, so calls alternate true and
 * false.
 */
using UnityEngine;

public class PlayerSneaking : MonoBehaviour {
	[HideInInspector]
	public bool sneak = true;
	public void ToggleSneaking()
	{
		GetComponent<Animator> ().SetBool ("Sneaking", sneak);
		sneak = !sneak;

	}
}
