/*
 * Shows, in a child Text, the binding name stored in PlayerPrefs for one button, or the default
 * from InputManagerJC when none is saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputTextInitializer : MonoBehaviour 
{
    public InputManagerJC.ButtonName buttonID;
	
    private Text text;

	// Use this for initialization
	void Start () 
    {
        if (text == null)
        {
            text = GetComponentInChildren<Text>();
        }
        LoadConfiguredValue();
	}
	
    public void LoadConfiguredValue()
    {
        if (buttonID != InputManagerJC.ButtonName.ButtonNone)
        {
            if (text != null)
            {
                // Shows the stored string as it is, without parsing it, and needs
                // InputManagerJC.Instance to exist already.
                text.text = PlayerPrefs.GetString(buttonID.ToString(), InputManagerJC.Instance.defaultButtonsValues[buttonID]);
            }
        }
        else
        {
            Debug.LogError("buttonID is not set!");
        }
    }
}
