// Stand-in for the SmoothFollow camera script: after the frame's updates it puts its object
// `distance` behind and `height` above the target, turned by `angle` about the up axis, and looks
// at the target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 10f;
	public float height = 5f;
	public float angle;

	void LateUpdate () {
		if (!target)
			return;
		Vector3 behind = Quaternion.AngleAxis (angle, Vector3.up) * target.forward * -distance;
		transform.position = target.position + behind + Vector3.up * height;
		transform.LookAt (target);
	}
}
