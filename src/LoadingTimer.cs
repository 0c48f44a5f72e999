/*
 * Shows the parent object as a loading screen; EndAnimation hides it, shows ads, plays SoundObj
 * and increments the static iterator, so a later Start with iterator 1 hides it at once.
 */
using UnityEngine;

public class LoadingTimer : MonoBehaviour
{

	public GameObject SoundObj;
	public AudioClip Sound;

	public static int iterator = 0;
	private AudioSource Audio;
	void Start()
	{
		if (iterator == 1)
		{
			ConsoliAds.Instance.ShowBanner(9);
			ConsoliAds.Instance.ShowInterstitial(0);
			gameObject.transform.parent.gameObject.SetActive (false);
		}
	}




	public void Sound1()
	{
		// Audio is fetched only here, so Sound1 must run before Sound2, SlowVolume or Stop.
		Audio = gameObject.GetComponent<AudioSource>();
		Audio.Play();
	}
	public void AdCall()
	{

	}
	public void Sound2()
	{

		Audio.clip = Sound;
		Audio.Play();

	}
	public void SlowVolume()
	{
		Audio.volume = .3f;

	}


	public void Stop()
	{
		Audio.Stop();
	}
	public void EndAnimation()
	{
		ConsoliAds.Instance.ShowBanner(9);
		ConsoliAds.Instance.ShowInterstitial(0);
		gameObject.transform.parent.gameObject.SetActive (false);
		SoundObj.SetActive(true);
		SoundObj.GetComponent<AudioSource>().Play();
		iterator++;
		print("MenuCall1");
	}
}
