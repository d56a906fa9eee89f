/*
 * Makes every child renderer pulse its "_Color" between EmissionColor and the color read in Awake,
 * with one coroutine per renderer and each half-cycle lasting OneBlinkDuration.
 */
using UnityEngine;
using System.Collections;

public class BlinkController : MonoBehaviour
{
    public Material EmissionColor;
    public float OneBlinkDuration = 0.5f;
    Renderer[] _Renderers;
    private Color _OldColor;

    void Awake()



    {

        _Renderers = GetComponentsInChildren<Renderer>();
        // The color to return to is read from the first child renderer only and is shared by all
        // of them.
        _OldColor = GetComponentInChildren<Renderer>().material.GetColor("_Color");
    }

    IEnumerator ChangeColor()
    {
        foreach (Renderer ren in _Renderers)
        {
            if (ren != null && ren.material.HasProperty("_Color"))
            {
                StartCoroutine(COR_EmissionChange(OneBlinkDuration, EmissionColor.color, _OldColor, ren));
            }
        }
        yield return null;
    }

    IEnumerator COR_EmissionChange(float duration, Color newColor, Color oldColor, Renderer rendererForBlink)
    {
        
        float elapsedTime = 0;
        float time = duration;

        while (elapsedTime < time)
        {
            float t = elapsedTime / time;
            Color temp = oldColor;
            temp = Color.Lerp(temp, newColor, t);
            rendererForBlink.material.SetColor("_Color", temp);
            elapsedTime += Time.deltaTime;
            yield return null;

        }
        // Restarting with the two colors swapped keeps the pulse going back and forth for as long
        // as the object runs coroutines.
        StartCoroutine(COR_EmissionChange(duration, oldColor, newColor, rendererForBlink));
    }

    void OnEnable()
    {
        StartCoroutine(ChangeColor());
    }
}
