/*
 * On start, fades the assigned boss fight music in over 5 seconds unless it is already playing,
 * and logs when none is assigned.
 */
using UnityEngine;

public class BossSoundController : MonoBehaviour
{
    public AudioSource BossFightSound;

    void Start()
    {
        if (BossFightSound == null)
        {
            Debug.Log("No BossFightSound attached");
            return;
        }

        if (BossFightSound.isPlaying == false)
        {
            Singleton<AudioManager>.Instance.Play(BossFightSound, 5f, 0);
        }
    }
}
