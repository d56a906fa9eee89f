/*
 * After start and on every focus or pause change, resets the camera's local position and, for Left
 * or Right, assigns it one screen half.
 */
using UnityEngine;
using System.Collections;

public class ResetGVRCam : MonoBehaviour {

    public enum Position
    {
        None,
		Left,
        Right
    }
	public Position position;
	private Camera cam;
	// Use this for initialization
	void Start () {
		cam = GetComponent<Camera>();
		StartCoroutine(ResetPosition());
	}
	
	IEnumerator ResetPosition()
	{		
		yield return new WaitForSeconds(0.1f);
        transform.localPosition = new Vector3(0f, 0.68f, 0f);
		if(position == Position.Left)
        {
            // Normalized viewport: Left spans x 0 to 0.5 at full height; None keeps the existing
            // rect.
            cam.rect = new Rect(0f, 0f, .5f, 1f);
        }
		else if(position == Position.Right)
        {
            cam.rect = new Rect(.5f, 0f, .5f, 1f);
        }
	}

	void OnApplicationFocus(bool hasFocus)
	{
		StartCoroutine(ResetPosition());
	}

	void OnApplicationPause(bool pauseStatus)
	{
		StartCoroutine(ResetPosition());
	}
}
