using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Subclass of VRButton for the ButtonAssignment
/// </summary>
public class VRButtonInput : VRButtonBase
{
    public InputManagerJC.ButtonName buttonName;       // The respective button enum value

    private Text text;                                  // The text to show the key bound to the button

    private Color defaultTextColor;                    // The default text color

    public Color waitingForKeyColor = new Color(0.22f, 1, 0.22f);   //The color for the 'Press a button'
    public float fadeInOutAnimationSpeed = 2;           //Animation speed of the transition color

    private string waitingForKeyText = "PRESS A BUTTON";    //The string to show when we wait for a key

    /// <summary>
    /// Static variable to prevent multiple button configurations at the same time (also improves code readability in this working context)
    /// </summary>
    private static bool isAnyWaitingForKey = false;

    #region Mono Methods

    protected override void Start()
    {
        base.Start();

        //Get textt component and the default color
        defaultTextColor = GetComponentInChildren<Text>() != null
            ? GetComponentInChildren<Text>().color
            : new Color(1, 1, 1);

        text = GetComponentInChildren<Text>();
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Handles the enter event (even if it can't do anything)
    /// </summary>
    public override void HandleButtonEnter()
    {
        // Blocks the gaze fill on other buttons while a key is being captured.
        if (!isAnyWaitingForKey)
        {
            base.HandleButtonEnter();
        }
    }

    /// <summary>
    /// Assigns a new key to this button
    /// </summary>
    public override void HandleButtonClick()
    {
        if (!isAnyWaitingForKey)
        {
            base.HandleButtonClick();
            // Runs after the base click so StopAllCoroutines in the base does not cancel the
            // capture.
            StartCoroutine(AssignKey());
        }
    }

    public override void HandleButtonExit()
    {
        base.HandleButtonExit();

        // While waiting, stopping everything would end the capture, so only the fill coroutines
        // are targeted.
        if (!isAnyWaitingForKey)
        {
            StopAllCoroutines();
        }
        else
        {
            StopCoroutine(HandleButtonEnterCor());
            StopCoroutine(SlideAnimationCor());
            StopCoroutine(WaitForSlideAnimation());
        }

    }

    #endregion

    #region Coroutines

    private IEnumerator TextFadeInOutAnimation()
    {
        // Ends once AssignKey clears the flag, then restores the default color.
        while (isAnyWaitingForKey)
        {
            if (text)
            {
                text.text = waitingForKeyText;
                text.color = new Color
                    (waitingForKeyColor.r, waitingForKeyColor.g, waitingForKeyColor.b
                    , Mathf.PingPong(Time.time * fadeInOutAnimationSpeed, 1));
            }

            yield return null;
        }

        if (text)
        {
            text.color = defaultTextColor;
        }
    }

    private IEnumerator WaitForKey()
    {
        //Wait for any key
        while (!Input.anyKey)
        {
            yield return null;
        }
    }

    private IEnumerator AssignKey()
    {
        isAnyWaitingForKey = true;
        StartCoroutine(TextFadeInOutAnimation());

        // Holds until some key or button is down; a held key ends this wait in the same frame.
        yield return WaitForKey();

        // Cleared before reading the key, so the fade loop exits and other buttons unlock.
        isAnyWaitingForKey = false;


        KeyCode newKey = InputManagerJC.Instance.GetAnyKeyDown();
        // Input.anyKey can be true without a key-down event this frame, for example on a held key,
        // so the capture restarts.
        if (newKey == KeyCode.None)
        {
            StopCoroutine(TextFadeInOutAnimation());
            StopCoroutine(AssignKey());
            StartCoroutine(AssignKey());
            yield break;
        }
        // Must run before the text update so the shown text matches the stored binding.
        InputManagerJC.Instance.SetButton(buttonName, newKey);

        //Update the button text
        if (text)
        {
            text.text = newKey.ToString();
        }
    }

    #endregion
}
