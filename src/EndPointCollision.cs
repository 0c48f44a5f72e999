/*
 * Shows a fill-progress image while the object tagged Player stays inside this trigger. After
 * about two seconds of continuous stay, it advances the arrow's LookAt target, hides the image,
 * and two seconds later calls UIController.LevelComlete. Leaving the trigger resets the count and
 * hides the image, so a new stay starts from zero. isDone latches completion.
 */
using UnityEngine;
using System.Collections;

public class EndPointCollision : MonoBehaviour {

	UIController UIC;
	public GameObject parkingImage;
	/// <summary>
	/// Set once completion fires and never cleared here, so completion happens at most once per
	/// scene load.
	/// </summary>
	bool isDone;
	// Use this for initialization
	float curr_time;
	LookAt LA;
	void Start () 
	{
		print ("player name "+GameObject.FindGameObjectWithTag ("Player").name);
		// Both lookups go by object name, so objects named "UIController" and "Arrow" must exist
		// when Start runs.
		UIC = GameObject.Find("UIController").GetComponent<UIController>();
		LA = GameObject.Find ("Arrow").GetComponent<LookAt> ();
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider ColObj)
	{
		if(ColObj.tag == "Player")
		{
			print ("Enter in endpoint");
			parkingImage.GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
			parkingImage.SetActive(true);
		}
	}

	void OnTriggerStay(Collider ColObj)
	{
		if (ColObj.tag == "Player" && !isDone)
		{
			print ("LEVELSUCESSSCHECKKK");
			// At 60 fps deltaTime is about 0.0167, so after roughly 120 stay frames curr_time
			// passes 2 and the next frame takes the else branch.
			if(curr_time <= 2)
			{
				curr_time += Time.deltaTime;
			parkingImage.GetComponent<UnityEngine.UI.Image>().fillAmount = curr_time/2;
			}
			else
			{
				// Clamping to 2 makes the final fillAmount exactly 1.
				curr_time = 2;
			parkingImage.GetComponent<UnityEngine.UI.Image>().fillAmount = curr_time/2;
				
				print ("Complete");
				LA.IncrementTarget ();
				parkingImage.SetActive(false);
				isDone = true;
				StartCoroutine(wait());
			}
			//If Player Geo== Endpoint==true for 2 sec then Complete Level
		}
	}

	IEnumerator wait()
	{
		// WaitForSeconds counts scaled time, so a timeScale of 0 holds this call back.
		yield return new WaitForSeconds(2);
		UIC.LevelComlete();
	}

	void OnTriggerExit(Collider colobj)
	{
		if(colobj.tag == "Player")
		{
			curr_time = 0;
			
			parkingImage.GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
			parkingImage.SetActive(false);
		}
	}

	// when exit reset fill amount
}
