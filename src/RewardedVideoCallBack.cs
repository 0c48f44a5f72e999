/*
 * Writes a fixed message to rewardedText and the console when OnRewardedComplete is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardedVideoCallBack : MonoBehaviour {
	public Text rewardedText;

	public void OnRewardedComplete () 
	{
		rewardedText.text = "In My Rewarded Complete Method";
		print ("In My Rewarded Complete Method");
	}
}
