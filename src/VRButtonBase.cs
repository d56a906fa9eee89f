using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Base class for any object in the menus that is recognized by the ui selector
/// </summary>
public class VRButtonBase : MonoBehaviour
{
    #region Private members

    private Slider slider;      //The reference to the slider component

    /// <summary>
    /// Gates the controller button in Update, so the button only fires while gazed at.
    /// </summary>
    private bool isHover;       //The flag that indicates that a selection was made

    #endregion

    public float sliderAnimationTime = 2f;      //The time for the slider animation

    #region Mono Methods

    /// <summary>
    /// Find the components needed
    /// </summary>
    protected virtual void Start()
    {
        // The slider is optional; SetSliderValue ignores a missing one.
        slider = GetComponent<Slider>();
    }

    private void Update()
    {
        // A press during the fill animation fires the click at once instead of waiting for the
        // slider to fill.
        if (Input.GetKeyDown(InputManagerJC.Instance.buttonA) && isHover)
        {
            HandleButtonClick();
        }

    }
    #endregion

    #region Public methods

    /// <summary>
    /// Method that handles the button click (setting the slider to show that the button is active)
    /// </summary>
    public virtual void HandleButtonEnter()
    {
        isHover = true;
        StartCoroutine(HandleButtonEnterCor());
    }

    /// <summary>
    /// Method that handles the button click
    /// </summary>
    public virtual void HandleButtonClick()
    {
        // Stops the fill coroutine so a manual press does not trigger a second click when the
        // animation would have finished.
        StopAllCoroutines();
        SetSliderValue(1);
    }

    /// <summary>
    /// Method that handles the button unclicked (cancel the slider, and the effects of HandleButtonClick)
    /// </summary>
    public virtual void HandleButtonExit()
    {
        isHover = false;
        SetSliderValue(0);
    }

    /// <summary>
    /// Sets the slider value if the slider exists
    /// </summary>
    /// <param name="value">Value to set the slider</param>
    private void SetSliderValue(float value)
    {
        if (slider != null)
        {
            slider.value = value;
        }
    }

    #endregion

    #region Coroutines

    protected IEnumerator HandleButtonEnterCor()
    {
        yield return WaitForSlideAnimation();
        // Gazing for sliderAnimationTime seconds acts as a click.
        HandleButtonClick();
    }

    protected IEnumerator WaitForSlideAnimation()
    {
        yield return SlideAnimationCor();
    }

    protected IEnumerator SlideAnimationCor()
    {
        float timer = 0;
        while (timer < sliderAnimationTime)
        {
            // Fill fraction in 0..1; with 2 s, 0.5 s elapsed gives 0.25. A time of zero or less
            // skips the loop and clicks at once.
            SetSliderValue(timer / sliderAnimationTime);

            timer += Time.deltaTime;
            yield return null;
        }
    }

    #endregion
}
