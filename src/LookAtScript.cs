/*
 * Turns ObjectToTransformChange every frame so its forward axis points at CameraToLookAt, and does
 * nothing while the object is unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class LookAtScript : MonoBehaviour {

	public GameObject ObjectToTransformChange ;
	public GameObject CameraToLookAt; 

	void Update () {
		if (ObjectToTransformChange != null) {
			ObjectToTransformChange.transform.LookAt (CameraToLookAt.transform);
		}
	}
}
