using UnityEngine;

public class FollowTarget : MonoBehaviour {

	public Transform Target;
	public GameObject GameManager;
	public GameObject destinationLight;
	private ScriptManager mgr;
	// Use this for initialization
	void Start () {
		mgr = GameManager.GetComponent<ScriptManager> ();
	}
	
	// Update is called once per frame
	void Update () {
		SetTarget ();
		transform.LookAt (Target);
	}
	
	void SetTarget(){
		// The target is looked up every frame, so it follows whichever object currently carries
		// the "destination" tag.
		Target = GameObject.FindGameObjectWithTag ("destination").transform;
	}

}
