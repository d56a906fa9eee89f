/*
 * Hides every renderer on an object that enters this trigger, including renderers on its active
 * children.
 */
using UnityEngine;

public class RendererDisabler : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Renderer[] renderers = other.gameObject.GetComponentsInChildren<Renderer>();

        foreach (Renderer rend in renderers)
        {
            rend.enabled = false;
        }
    }
}
