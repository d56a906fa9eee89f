/*
 * Toggles the attached light on and off at random intervals, and switches the listed objects
 * active or inactive in step with it. After each toggle the delay is redrawn between minTime and
 * maxTime.
 */
using UnityEngine;

public class FlashingLight : MonoBehaviour {

    public GameObject[] gameObjectsToDisable;

    public float minTime = 0.5f;
    public float maxTime = 3f;

    private Light lightMy;
    /// <summary>
    /// Seconds left until the next toggle; because it starts at 1, the first toggle comes about one
    /// second after start.
    /// </summary>
    private float timer = 1f;

    void Start () {
        lightMy = GetComponent<Light>();

    }

    void Update()
    {
        // Without a Light component the script never toggles anything.
        if (lightMy != null)
        {
            timer -= Time.deltaTime;
            if (timer < 0f)
            {
                if (lightMy.enabled)
                {
                    lightMy.enabled = false;

                    if (gameObjectsToDisable != null && gameObjectsToDisable.Length > 0)
                    {
                        foreach (GameObject go in gameObjectsToDisable)
                        {
                            if (go != null)
                            {
                                go.SetActive(false);
                            }
                        }
                    }
                }
                else if (!lightMy.enabled)
                {
                    lightMy.enabled = true;

                    if (gameObjectsToDisable != null && gameObjectsToDisable.Length > 0)
                    {
                        foreach (GameObject go in gameObjectsToDisable)
                        {
                            if (go != null)
                            {
                                go.SetActive(true);
                            }
                        }
                    }

                }
                // Picks the next delay; the float overload of Random.Range can return either
                // bound.
                timer = Random.Range(minTime, maxTime);
            }
        }
    }
}
