/*
 * Fades a splash image in over 1.5 seconds and out over 2.5 seconds, then loads loadLevel about 5
 * seconds after start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashFade : MonoBehaviour {

	public Image splashImage;
	public string loadLevel;

	private IEnumerator Start() {
		// The image starts fully transparent so the fade-in begins from nothing.
		splashImage.canvasRenderer.SetAlpha(0.0f);
		FadeIn ();

		yield return new WaitForSeconds(2.5f);

		FadeOut ();

		yield return new WaitForSeconds(2.5f);

		SceneManager.LoadScene (loadLevel);
	}

	void FadeIn() {
		splashImage.CrossFadeAlpha (1.0f, 1.5f, false);
	}

	void FadeOut() {
		splashImage.CrossFadeAlpha (0.0f, 2.5f, false);
	}
}
