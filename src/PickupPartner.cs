/*
 * On the first Vehicle-tagged entry, stops and freezes the car and disables its ActiveCarControls.
 * It then spawns the partner offset by (10,0,10), shows finalDestination when count is above zero,
 * and destroys this pickup after 4 seconds.
 */
using UnityEngine;

public class PickupPartner : MonoBehaviour {
	public GameObject partner;
	public GameObject finalDestination;
	bool isTriggered = false;
	public int count;
	void OnTriggerEnter(Collider other)
	{
		print (other.gameObject);
		if (other.tag.Equals ("Vehicle") && !isTriggered) {
			GeneratePartner (other);
		}
	}
	void GeneratePartner(Collider car)
	{
		// Set first so vehicles entering during the 4-second wait before Destroy do not spawn a
		// second partner.
		isTriggered = true;
		car.attachedRigidbody.velocity = Vector3.zero;
		car.GetComponent<ActiveCarControls> ().activate = false;
		car.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		Instantiate (partner, transform.position+new Vector3(10,0,10), transform.rotation);
		if (count > 0) {
			finalDestination.SetActive (true);
		}
		Destroy (gameObject, 4f);
	}
}
