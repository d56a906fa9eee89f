/*
 * Shows every renderer on an object that enters this trigger, including renderers on inactive
 * children.
 */
using UnityEngine;

public class RendererEnabler : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        Renderer[] renderers = other.gameObject.GetComponentsInChildren<Renderer>(true);

        foreach (Renderer rend in renderers)
        {
            rend.enabled = true;
        }
    }
}
