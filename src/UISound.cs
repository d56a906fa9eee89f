/*
 * Plays its clip at the item's position when the gaze selector clicks it; selecting does nothing.
 */
using UnityEngine;

public class UISound : MonoBehaviour, IUiItem {

    [SerializeField]
    public AudioClip sound;

    public void OnClick()
    {
        AudioSource.PlayClipAtPoint(sound, transform.position);
    }

    public void OnDeselect()
    {
       
    }

    public void OnSelect()
    {
       
    }

   
}
