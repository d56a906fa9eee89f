/*
 * Spawns the MidFireSound prefab at this object's position and rotation whenever PlayMidfireSound
 * is called.
 */
using UnityEngine;

public class MiddleFireSound : MonoBehaviour {

    public GameObject MidFireSound;

	public void PlayMidfireSound()
    {
        Instantiate(MidFireSound, this.gameObject.transform.position, this.gameObject.transform.rotation);
    }

}
