/*
 * Fades the alpha of this object's renderer material over several frames. It either fades down to
 * invisible and then switches the renderer off, or fades up from the current alpha to fully
 * opaque.
 */
using System.Collections;
using UnityEngine;

public class FadeManager : MonoBehaviour
{
    private Renderer _sphereRenderer;

    private void Awake()
    {
        _sphereRenderer = GetComponent<Renderer>();
    }


    public void DoFade(float fadeSpeed, bool vanish)
    {
        // Running fades are stopped first so that two loops never write the alpha on alternate
        // frames.
        StopAllCoroutines();
        StartCoroutine(Fade(fadeSpeed, vanish));
    }

    private IEnumerator Fade(float fadeSpeed, bool vanish)
    {
        _sphereRenderer.enabled = true;

        if (vanish)    //wanish
        {
            // Starts at 1 and steps down by fadeSpeed each frame, regardless of frame time. With
            // 0.25 it writes 1, 0.75, 0.5, 0.25 and 0 before disabling the renderer. fadeSpeed
            // must be positive or the loop never ends.
            for (float alpha = 1; alpha >= 0f; )
            {
                var newColor = _sphereRenderer.material.color;
                newColor.a = alpha;
                _sphereRenderer.material.color = newColor;
                yield return null;
                alpha -= fadeSpeed;
            }
            _sphereRenderer.enabled = false;

        }
        else        //appear
        {
            for (float alpha = _sphereRenderer.material.color.a; alpha <= 1f; )
            {
                var newColor = _sphereRenderer.material.color;
                newColor.a = alpha;
                _sphereRenderer.material.color = newColor;
                yield return null;
                alpha += fadeSpeed;
            }
            // The loop can stop below 1, so full opacity is set explicitly.
            var fullColor = _sphereRenderer.material.color;
            fullColor.a = 1f;
            _sphereRenderer.material.color = fullColor;

        }


    }



}
