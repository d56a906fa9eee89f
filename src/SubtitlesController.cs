/*
 * Shows and hides subtitle text, a tutorial object and a cutscene group, and sets the cutscene
 * image. ShowText activates the cutscene group before writing the text. HideText clears the text
 * and deactivates the group only when asked. Start disables the component when no text is
 * assigned, but the public methods still run and check each reference themselves.
 */
using AlviLix.BasicApi;
using UnityEngine;
using UnityEngine.UI;

public class SubtitlesController : MonoBehaviour
{
    public Text subtitlesTekst;
    public GameObject tutorialPlane;
    public GameObject cutsceneStuff;
    public Image cutSceneImage;

    void Start()
    {
        if (subtitlesTekst == null)
        {
            Debug.LogError("Subtitles mesh is not set!");
            this.enabled = false;
        }
    }

    public void HideTutorial()
    {
        if (tutorialPlane)
        {
            this.tutorialPlane.SetActive(false);
        }
    }

    public void ShowTutorial()
    {
        if (tutorialPlane)
        {
            this.tutorialPlane.SetActive(true);
        }
    }

    public void ShowText(string text, bool isCutscene = true)
    {
        EnableText();

        if (subtitlesTekst)
        {
            subtitlesTekst.text = text;
        }
    }

    /// <summary>
    /// With disableObject false, the cutscene group stays active with empty text.
    /// </summary>
    public void HideText(bool disableObject = false)
    {
        if (subtitlesTekst)
        {
            subtitlesTekst.text = string.Empty;
        }

        if (disableObject)
        {
            DisableText();
        }
    }

    private void DisableText()
    {
        if (this.cutsceneStuff)
        {
            this.cutsceneStuff.SetActive(false);
        }
    }

    private void EnableText()
    {
        if (this.cutsceneStuff)
        {
            this.cutsceneStuff.SetActive(true);
        }
    }

    public void SetCutSceneImage(Sprite image)
    {
        if (this.cutSceneImage)
        {
            this.cutSceneImage.sprite = image;
        }
    }
}
