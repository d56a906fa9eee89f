/*
 * Shows or hides its own GameObject and, while active, spins the assigned icon around its forward
 * axis at 100 degrees per second.
 */
using UnityEngine;

public class LoadingIcon : MonoBehaviour
{

    public GameObject loadingIcon;

    public void EnableLoadingIcon()
    {
        this.gameObject.SetActive(true);
    }

    public void DisableLoadingIcon()
    {
        this.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (loadingIcon)
        {
            this.loadingIcon.transform.Rotate(Vector3.forward, 100f * Time.deltaTime);
        }
    }
}
