/*
 * Turns this object every frame to face currentTarget, which is picked from the ordered targets
 * array. Calls step the index forward or back, or jump straight to an index. Stepping past the
 * last entry deactivates the object when disableIfTargetsEnded is set.
 */
using UnityEngine;
public class LookAt : MonoBehaviour {
	public GameObject currentTarget;
	public GameObject[] targets;
	public int currentTargetNumber;
	public bool disableIfTargetsEnded=true;
	// Use this for initialization
	void Start () {
		// With an empty array, currentTarget keeps whatever the inspector set.
		if(targets.Length>0)
		{
			currentTarget=targets[0];
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(currentTarget.transform.position);
	}
	public void IncrementTarget()
	{
		// With three targets the index goes 0, 1, 2, and one more call at 2 disables this object.
		if(currentTargetNumber<targets.Length-1)
		{
			currentTargetNumber++;
			currentTarget=targets[currentTargetNumber];
		}
		else if(currentTargetNumber==targets.Length-1 && disableIfTargetsEnded)
		{
			this.gameObject.SetActive(false);
		}
	}
	public void DecrementTarget()
	{
		if(currentTargetNumber>0)
		{
			currentTargetNumber--;
			currentTarget=targets[currentTargetNumber];
		}
	}
	/// <summary>
	/// Leaves currentTargetNumber unchanged, so a later step resumes from the old index.
	/// </summary>
	public void SetCurrentTarget(GameObject g)
	{
		currentTarget=g;
	}
	/// <summary>
	/// n must be a valid index into targets.
	/// </summary>
	public void SetCurrentTargetNumber(int n)
	{
		currentTargetNumber=n;
		currentTarget=targets[currentTargetNumber];
	}
}
