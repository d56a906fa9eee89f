using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Button subclass for the buttons of the ingame menu
/// </summary>
public class VRButtonInGame : VRButtonBase
{
    #region Enums

    public enum ButtonName
    {
        /// <summary>
        /// None, or any value without a case, falls to the default branch and only logs an error.
        /// </summary>
        None, Continue, Reset, Reconfigure
    }
    #endregion

    public VRButtonInGame.ButtonName buttonName;    //the current button name

    #region Public methods
    public override void HandleButtonEnter()
    {
        base.HandleButtonEnter();

    }

    public override void HandleButtonClick()
    {
        // The base call resets the slider before the action, which may load another scene.
        base.HandleButtonClick();

        //According to the name of the button, call
        switch (buttonName)
        {
            case ButtonName.Continue:
                HandleButtonContinue();
                break;

            case ButtonName.Reset:
                HandleButtonReset();
                break;

            case ButtonName.Reconfigure:
                HandleButtonReconfigure();
                break;

            default:
                HandleButtonDefault();
                break;
        }

    }

    public override void HandleButtonExit()
    {
        base.HandleButtonExit();


        // Also stops any coroutine a subclass started, not only the fill animation.
        StopAllCoroutines();
    }

    /// <summary>
    /// Marks the input as configured and loads the splash scene
    /// </summary>
    private void HandleButtonContinue()
    {
        //Set the isConfigured to true
        PlayerPrefs.SetString("isConfigured", "true");

        // Loading a scene destroys this button, so nothing after this call should rely on it.
        SceneManager.LoadScene("SplashScene");
    }

    /// <summary>
    /// Resets the buttons map and refreshes the button texts
    /// </summary>
    private void HandleButtonReset()
    {
        InputManagerJC.Instance.ResetButtonsMap();
        // The button texts show the old bindings until this refresh runs.
        InputConfiguratorController.Instance.RefreshButtonTextsValues();
    }

    private void HandleButtonReconfigure()
    {
        // Stored as the string "false", the same key and form that Continue writes as "true".
        PlayerPrefs.SetString("isConfigured", "false");
        GameController.Instance.ShowInputInfoPanel();
    }

    /// <summary>
    /// Just a debug function to state that the button is not implemented
    /// </summary>
    private void HandleButtonDefault()
    {
        Debug.LogError("Unsupported button: " + buttonName + ".");
    }

    #endregion
}
