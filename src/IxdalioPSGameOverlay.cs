/*
 * Fades a full-screen image in 0.01 alpha steps on repeated Invokes: enabling the object raises
 * the alpha toward 0.25, and Disable lowers it to 0 and then deactivates the object. Both entry
 * points cancel pending Invokes first, so a fade up and a fade down never overlap. Delays are
 * multiplied by Time.timeScale, which keeps the real-time step length the same at the 0.001 pause
 * scale.
 */
using UnityEngine;

using UnityEngine.UI;

public class IxdalioPSGameOverlay : MonoBehaviour {
	
	public Image fadeImage;

	
	public void OnEnable () {
		CancelInvoke ();
		Invoke ("Fade",0.01f * Time.timeScale);
	}
	
	
	public void Disable () {
		CancelInvoke ();
		Invoke ("FadeDown",0.01f * Time.timeScale);
	}
	
	
	public void Fade () {
		float alpha = fadeImage.color.a;
		if (alpha < 0.25f) {
			alpha = alpha + 0.01f;
		} else {
			CancelInvoke ();
		}
		ChangeColorAlpha (alpha);
		Invoke ("Fade",0.01f * Time.timeScale);
	}
	
	
	public void FadeDown () {
		float alpha = fadeImage.color.a;
		if (alpha > 0) {
			alpha = alpha-0.01f;
		} else {
			gameObject.SetActive (false);
			CancelInvoke ();
		}
		ChangeColorAlpha (alpha);
		Invoke ("FadeDown",0.01f * Time.timeScale);
	}
	
	
	public void ChangeColorAlpha (float a) {
		Color newColor = fadeImage.color;
		newColor.a = a;
		fadeImage.color = newColor;
	}

	
}
