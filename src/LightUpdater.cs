/*
 * Makes a Light flicker by running endless phases. Each phase picks random targets for intensity
 * and range from their vectors, flips the target color between startColor and endColor, and picks
 * a random phase length. COR_UpdateValues then moves the light toward those targets at speeds
 * sized so that each target is reached as the phase ends, and COR_Update waits for it before
 * starting the next phase. Every Vector2 field is read as x = minimum and y = maximum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Light))]
public class LightUpdater : MonoBehaviour 
{
    #region Variaveis
    private Light _Light;
    private Color _TargetColor;
    private float _TargetRange = 1.0f;
    private float _TargetIntensity = 1.0f;

    /// <summary>
    /// Phase length in seconds; both values must stay above zero, since CalculateSpeed divides by
    /// the chosen length.
    /// </summary>
    public Vector2 phaseLength = new Vector2(0.1f, 0.3f);
    public Vector2 range = new Vector2(2.9f, 3.1f);
    public Vector2 intensity = new Vector2(0.95f, 1.5f);

    public Color startColor = new Color(1.0f, 0.8745098f, 0.68235296f, 1.0f);
    public Color endColor = new Color(1.0f, 0.827451f, 0.6117647f, 1.0f);
    #endregion

    #region Methods Unity
    private void Awake()
    {
        _Light = GetComponent<Light>();

        _TargetIntensity = RandValueFromVector2(this.intensity);
        _TargetRange = RandValueFromVector2(this.range);
        _TargetColor = startColor;

        StartCoroutine(COR_Update());
    }
    #endregion

    #region Methods Normal
    private IEnumerator COR_Update()
    {
        while (true)
        {
            if (_Light == null)
            {
                // Waits a frame and retries while no Light is present.
                yield return null;
            }
            else
            {
                _TargetIntensity = RandValueFromVector2(this.intensity);
                _TargetRange = RandValueFromVector2(this.range);

                // Awake sets startColor, so the first phase targets endColor; later phases
                // alternate between the two.
                _TargetColor = (_TargetColor == startColor) ? endColor : startColor;

                var length = RandValueFromVector2(this.phaseLength);

                yield return StartCoroutine(COR_UpdateValues(length));
            }
        }
    }

    private IEnumerator COR_UpdateValues(float length)
    {
        // Speeds are fixed once per phase from the light's values at its start. Example: intensity
        // 1.0 to 1.4 over 0.2 s gives 2 per second, about 0.033 per frame at 60 fps.
        var intensitySpeed = CalculateSpeed(_Light.intensity, _TargetIntensity, length);
        var rangeSpeed = CalculateSpeed(_Light.range, _TargetRange, length);
        var colorSpeed = CalculateColorSpeed(_Light.color, _TargetColor, length);

        while (length > 0.0f)
        {
            if (_Light != null)
            {
                _Light.intensity = Mathf.MoveTowards(_Light.intensity, _TargetIntensity, intensitySpeed * Time.deltaTime);
                _Light.range = Mathf.MoveTowards(_Light.range, _TargetRange, rangeSpeed * Time.deltaTime);

                _Light.color = MoveTowards(_Light.color, _TargetColor, colorSpeed, Time.deltaTime);
            }

            // The loop ends on elapsed time, not on reaching the target; MoveTowards never
            // overshoots, so a late frame simply clamps at the target.
            length -= Time.deltaTime;
            yield return null; ;
        }
    }

    private Color MoveTowards(Color current, Color target, Color speed, float delta)
    {
        var r = Mathf.MoveTowards(current.r, target.r, speed.r * delta);
        var g = Mathf.MoveTowards(current.g, target.g, speed.g * delta);
        var b = Mathf.MoveTowards(current.b, target.b, speed.b * delta);
        var a = Mathf.MoveTowards(current.a, target.a, speed.a * delta);

        return new Color(r, g, b, a);
    }

    private Color CalculateColorSpeed(Color current, Color target, float length)
    {
        var r = CalculateSpeed(current.r, target.r, length);
        var g = CalculateSpeed(current.g, target.g, length);
        var b = CalculateSpeed(current.b, target.b, length);
        var a = CalculateSpeed(current.a, target.a, length);

        return new Color(r, g, b, a);
    }

    private float CalculateSpeed(float current, float target, float length)
    {
        return Mathf.Abs(current - target) / length;
    }

    private float RandValueFromVector2(Vector2 vector)
    {
        return Random.Range(vector.x, vector.y);
    }
    #endregion
}
