/*
 * Spins its object around its forward axis at 100 degrees per second.
 */
using UnityEngine;

public class SpinnerAnimation : MonoBehaviour
{
    private void Update()
    {
        this.gameObject.transform.Rotate(Vector3.forward, Time.deltaTime * 100f);
    }
}
