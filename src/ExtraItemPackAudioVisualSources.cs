/*
 * Each collision with an object tagged Ground shows the click image and plays the falling-box
 * sound.
 */
using UnityEngine;

public class ExtraItemPackAudioVisualSources : MonoBehaviour {
	public AudioSource FallingBoxAudio;
	public GameObject ClickImage;

	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "Ground")
			{
			ClickImage.SetActive(true);
			FallingBoxAudio.Play();
			}
	}
}
