// Stand-in for the PainFade screen fade script: FadeIn takes the screen's colour from the one given
// to clear over the seconds given; nothing is drawn.
using UnityEngine;

public class PainFade : MonoBehaviour {
	public Color color;
	float fadeTime;
	float timeLeft;

	public void FadeIn (Color from, float seconds) {
		color = from;
		fadeTime = timeLeft = seconds;
	}

	void Update () {
		if (timeLeft <= 0f)
			return;
		timeLeft = System.Math.Max (0f, timeLeft - Time.deltaTime);
		color.a = timeLeft / fadeTime;
	}
}
