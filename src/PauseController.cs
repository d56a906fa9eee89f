/*
 * Pauses by setting the time scale to Mathf.Epsilon rather than zero and pausing all audio;
 * Unpause restores normal speed and sound.
 */
using UnityEngine;

public class PauseController : Singleton<PauseController> {

    private bool _IsGamePaused;

    public bool IsGamePasued { get { return _IsGamePaused; } }

    public void Pause()
    {
        Time.timeScale = Mathf.Epsilon;
        _IsGamePaused = true;
        AudioListener.pause = true;
    }


    public void Unpause()
    {
        Time.timeScale = 1.0f;
        _IsGamePaused = false;
        AudioListener.pause = false;
    }

    private void Update()
    {
    }
}
