/*
 * Keeps one persistent instance that maps six logical controller buttons to Unity KeyCodes. Each
 * binding is read from PlayerPrefs, using the enum name as the key, and falls back to the defaults
 * table when nothing is stored. SetButton and ResetButtonsMap write the new names to PlayerPrefs
 * first and then call LoadButtonsMap, so the public KeyCode properties follow what is stored.
 * GetAnyKeyDown lets a caller capture the key a player presses, which can then be passed to
 * SetButton. Other scripts reach the bindings through the static Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class InputManagerJC : MonoBehaviour
{
    [System.Serializable]
    public enum ButtonName
    {
        ButtonNone,

        ButtonStart,
        ButtonBack,
        ButtonA,
        ButtonB,
        ButtonX,
        ButtonY
    }

    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static InputManagerJC Instance;

    /// <summary>
    /// Default bindings as KeyCode names; ButtonNone has no entry, so indexing with it throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<ButtonName, string> defaultButtonsValues = new Dictionary<ButtonName, string>
    {
        { ButtonName.ButtonStart, "JoystickButton7" },
        { ButtonName.ButtonBack, "JoystickButton6" },
        { ButtonName.ButtonA, "JoystickButton0" },
        { ButtonName.ButtonB, "JoystickButton1" },
        { ButtonName.ButtonX, "JoystickButton2" },
        { ButtonName.ButtonY, "JoystickButton3" }
    };

    public KeyCode buttonStart { get; set; }
    public KeyCode buttonBack { get; set; }
    public KeyCode buttonA { get; set; }
    public KeyCode buttonB { get; set; }
    public KeyCode buttonX { get; set; }
    public KeyCode buttonY { get; set; }
    /// <summary>
    /// Fixed to JoystickButton4 on every load; it is neither stored in PlayerPrefs nor changeable
    /// through SetButton.
    /// </summary>
    public KeyCode buttonLeftBumper { get; set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Keeps the singleton's GameObject alive across scene loads.
            DontDestroyOnLoad(Instance);
        }
        else if (Instance != this)
        {
            // Removes only this component from a duplicate, so Instance stays on the first one.
            Destroy(this);
        }

        LoadButtonsMap();
    }

    private void LoadButtonsMap()
    {
        // Each stored value must be an exact KeyCode name, as SetButton writes it; Enum.Parse
        // throws ArgumentException otherwise. Example: with nothing saved under "ButtonA", the
        // default "JoystickButton0" is parsed to KeyCode.JoystickButton0.
        buttonStart = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(ButtonName.ButtonStart.ToString(), defaultButtonsValues[ButtonName.ButtonStart]));
        buttonBack = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(ButtonName.ButtonBack.ToString(), defaultButtonsValues[ButtonName.ButtonBack]));
        buttonA = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(ButtonName.ButtonA.ToString(), defaultButtonsValues[ButtonName.ButtonA]));
        buttonB = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(ButtonName.ButtonB.ToString(), defaultButtonsValues[ButtonName.ButtonB]));
        buttonX = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(ButtonName.ButtonX.ToString(), defaultButtonsValues[ButtonName.ButtonX]));
        buttonY = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(ButtonName.ButtonY.ToString(), defaultButtonsValues[ButtonName.ButtonY]));
        buttonLeftBumper = KeyCode.JoystickButton4;
    }

    /// <summary>
    /// The key that went down in this frame, or KeyCode.None.
    /// </summary>
    public KeyCode GetAnyKeyDown()
    {
        // Polls every KeyCode on each call; if several keys went down this frame, the one earliest
        // in Enum.GetValues order is returned.
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
        {
            if (Input.GetKeyDown(key))
            {
                return key;
            }
        }
        return KeyCode.None;
    }

    public void ResetButtonsMap()
    {
        PlayerPrefs.SetString(ButtonName.ButtonStart.ToString(), defaultButtonsValues[ButtonName.ButtonStart]);
        PlayerPrefs.SetString(ButtonName.ButtonBack.ToString(), defaultButtonsValues[ButtonName.ButtonBack]);
        PlayerPrefs.SetString(ButtonName.ButtonA.ToString(), defaultButtonsValues[ButtonName.ButtonA]);
        PlayerPrefs.SetString(ButtonName.ButtonB.ToString(), defaultButtonsValues[ButtonName.ButtonB]);
        PlayerPrefs.SetString(ButtonName.ButtonX.ToString(), defaultButtonsValues[ButtonName.ButtonX]);
        PlayerPrefs.SetString(ButtonName.ButtonY.ToString(), defaultButtonsValues[ButtonName.ButtonY]);
        // Reload so the properties pick up the defaults just written.
        LoadButtonsMap();
    }

    public void SetButton(ButtonName buttonName, KeyCode keyCode)
    {
        switch (buttonName)
        {
            case ButtonName.ButtonStart:
                // Stores the KeyCode's name, the same string form LoadButtonsMap parses back.
                PlayerPrefs.SetString(ButtonName.ButtonStart.ToString(), keyCode.ToString());
                break;
            case ButtonName.ButtonBack:
                PlayerPrefs.SetString(ButtonName.ButtonBack.ToString(), keyCode.ToString());
                break;
            case ButtonName.ButtonA:
                PlayerPrefs.SetString(ButtonName.ButtonA.ToString(), keyCode.ToString());
                break;
            case ButtonName.ButtonB:
                PlayerPrefs.SetString(ButtonName.ButtonB.ToString(), keyCode.ToString());
                break;
            case ButtonName.ButtonX:
                PlayerPrefs.SetString(ButtonName.ButtonX.ToString(), keyCode.ToString());
                break;
            case ButtonName.ButtonY:
                PlayerPrefs.SetString(ButtonName.ButtonY.ToString(), keyCode.ToString());
                break;

            default:
                // ButtonNone lands here; nothing is stored, but the map is still reloaded below.
                Debug.LogError("Button: " + buttonName.ToString() + " is not supported!");
                break;
        }
        LoadButtonsMap();
    }
}
