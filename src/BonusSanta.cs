/*
 * Plays a bonus gift: a click starts the upper part rising and swaps particles, then one second
 * later it shows the cash and adds 200 to the saved "Cash", and two seconds after that it hides
 * the flares and the gift.
 */
using UnityEngine;

public class BonusSanta : MonoBehaviour {
	public GameObject upperPart;
	public GameObject giftGo;
	public bool canmove;
	public GameObject handGo, twinkleParticle, flaresParticle, cashGo, cashText;

	public void giftButtonClick()
	{
		PlayerPrefs.SetInt ("istTime", 1);
		canmove = true;
		handGo.SetActive (false);
		twinkleParticle.SetActive (false);
		flaresParticle.SetActive (true);
		Invoke ("cashShow", 1);
	}

	public void cashShow()
	{
		PlayerPrefs.SetInt ("istTime", 1);
		cashGo.SetActive (true);
		cashText.SetActive (true);
		// For example, a saved Cash of 300 becomes 500.
		PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") + 200);
		Invoke ("HideEffects", 2f);
	}

	public void HideEffects()
	{
		PlayerPrefs.SetInt ("istTime", 1);
		flaresParticle.SetActive (false);
		giftGo.SetActive (false);
	}

	void Update () {
		// Moves 5 units per second upward, independent of frame rate.
		if(canmove == true)
			upperPart.transform.Translate ( Vector3.up * Time.deltaTime * 5);
	}
}
