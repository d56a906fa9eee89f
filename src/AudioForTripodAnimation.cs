/*
 * Spawns the dying or falling sound prefab at this object's position and rotation when the
 * matching method is called.
 */
using UnityEngine;

public class AudioForTripodAnimation : MonoBehaviour {
    public GameObject DyingSound;
    public GameObject FallingSound;

    public void PlayDyingSound()
    {
        Instantiate(DyingSound, transform.position, transform.rotation);
    }

    public void PlayFallingSound()
    {
        Instantiate(FallingSound, transform.position, transform.rotation);
    }
}
