using UnityEngine;

/// <summary>
/// The getaway car's controls; cleared when the car stops to pick up the partner.
/// </summary>
public class ActiveCarControls : MonoBehaviour {
	public bool activate = true;
}
