/*
 * Shows a button as usable or greyed out depending on a connectivity probe and on whether the ads
 * manager reports a rewarded ad. Start greys it out at once. RefreshButton then runs a coroutine
 * that requests a web page and counts a response without error as being online. The button is
 * enabled only when both conditions hold and is disabled again otherwise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ContinueFromLastWaveButton : MonoBehaviour
{
    public Color disabledColor;
    public Color enabledColor;

    private bool isInternetConnectionChecked = false;
    private bool isInternetConnection = false;
    private BoxCollider boxCollider;
    private Text text;
    private Button button;

    // Use this for initialization
    void Start()
    {
        // Components are looked up once here; any that are missing stay null, and the setters
        // below skip them.
        text = GetComponentInChildren<Text>();
        button = GetComponent<Button>();
        boxCollider = GetComponent<BoxCollider>();

        DisableButton();
    }

    public void RefreshButton()
    {
        StartCoroutine(CheckInternetConnection());
    }

    public void EnableButton()
    {
        SetButtonInteractable(true);
        SetBoxColliderState(true);
        SetButtonColor(enabledColor);
        SetTextColor(enabledColor);
    }

    public void DisableButton()
    {
        SetButtonInteractable(false);
        SetBoxColliderState(false);
        SetButtonColor(disabledColor);
        SetTextColor(disabledColor);
    }

    private void SetButtonInteractable(bool state)
    {
        if(button != null)
        {
            button.interactable = state;
        }
    }

    private void SetButtonColor(Color color)
    {
        if(button != null)
        {
            // ColorBlock is a struct, so it is copied, changed and assigned back, because
            // assigning button.colors.normalColor directly would not compile.
            ColorBlock cb = button.colors;
            cb.normalColor = color;
            button.colors = cb;
        }
    }

    private void SetTextColor(Color color)
    {
        if (text != null)
        {
            text.color = color;
        }
    }

    private void SetBoxColliderState(bool state)
    {
        if (boxCollider != null)
        {
            boxCollider.enabled = state;
        }
    }

    private IEnumerator CheckInternetConnection()
    {
        WWW www = new WWW("http://google.com");
        // The coroutine resumes only after the request finishes or fails, so the button state
        // changes on a later frame than the RefreshButton call.
        yield return www;
        isInternetConnectionChecked = true;
        isInternetConnection = (www.error == null);
        www.Dispose();

        if(isInternetConnection && AdsManager.Instance.IsRewardedAdAvailable())
        {
            EnableButton();
        }
        else
        {
            DisableButton();
        }
    }
}
