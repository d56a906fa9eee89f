/*
 * Plays a splash sequence and then loads a scene. The studio logo fades in, holds for one second
 * and fades out; after a 0.8 second pause the game logo fades in. The scene named levelName then
 * loads asynchronously while the loading icon spins, and once loading finishes the game logo's
 * parent and this object are destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadLevel : MonoBehaviour 
{
	public string levelName;
	public Image studioLogo;
	public Image gameLogo;
	public Image loadingIcon;

	public float fadeTime = 1.5f;

	void Awake() 
	{
		StartCoroutine(COR_ShowSplashAndLoad());
	}

	private IEnumerator COR_ShowSplashAndLoad()
	{
		float elapsedTime = 0.0f;
		float time = fadeTime;

		//Fade in
		Color endColor = new Color(studioLogo.color.r, studioLogo.color.g, studioLogo.color.b, 1);
		// Each fade starts from the image's current color and changes only alpha, over fadeTime
		// seconds.
		Color startColor = studioLogo.color;

		while (elapsedTime < time)
		{
			var t = (elapsedTime/time);
			studioLogo.color = Color.Lerp(startColor, endColor, t);

			elapsedTime += Time.deltaTime;
			yield return null;
		}
		yield return new WaitForSeconds(1);

		//Fade out
		elapsedTime = 0.0f;
		time = fadeTime;

		endColor = new Color(studioLogo.color.r, studioLogo.color.g, studioLogo.color.b, 0);
		startColor = studioLogo.color;

		while (elapsedTime < time)
		{
			var t = (elapsedTime/time);
			studioLogo.color = Color.Lerp(startColor, endColor, t);

			elapsedTime += Time.deltaTime;
			yield return null;
		}
		yield return new WaitForSeconds(0.8f);

		//Fade game logo
		endColor = new Color(gameLogo.color.r, gameLogo.color.g, gameLogo.color.b, 1);
		elapsedTime = 0.0f;
		time = fadeTime;
		startColor = gameLogo.color;

		while (elapsedTime < time)
		{
			var t = (elapsedTime/time);
			gameLogo.color = Color.Lerp(startColor, endColor, t);

			elapsedTime += Time.deltaTime;
			yield return null;
		}
		

        AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelName);

		loadingIcon.gameObject.SetActive(true);

		while (!async.isDone) 
		{
			// Spins at 100 degrees per second about the z axis, whatever the frame rate.
			loadingIcon.transform.Rotate(Vector3.forward, Time.deltaTime * 100);
			yield return null;
		}

		loadingIcon.gameObject.SetActive(false);

		// Destroys the whole parent object of the game logo, not only the logo.
		Destroy(gameLogo.transform.parent.gameObject);
		Destroy(this.gameObject);
	}
}
