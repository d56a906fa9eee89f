using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class CutsceneController : MonoBehaviour {
   
    [Serializable]
    public class CutsceneData {
        public GameObject voiceOverClip;
        public string subtitles;
        public float delay;
    }

    public List<CutsceneData> cutsceneData;

    [Header("Audio mute effect")]
    public AudioMixerSnapshot muteEffect;
    public AudioMixerSnapshot normalSnapshot;

    [Header("Comix image")]
    public Sprite comixImage;

    private int _ClipIndex;
    private int _ClipQuantity;
    private AudioSource _CurrentAudioSource;
    private Action _FinishCallback;
    private bool _IsVoiceOverRunning;
    private float _InteractHoldDuration;
    public bool showTutorial = true;

    public void StartCutscene(Action callback) {
        // On null or empty data nothing starts and the callback never runs.
        if ((cutsceneData != null) && (cutsceneData.Count > 0)) {
            GameSettings.Instance.mainCamera.GetComponent<Camera>().farClipPlane = 1f;

            _ClipIndex = 0;
            _ClipQuantity = cutsceneData.Count;
            _FinishCallback = callback;
            StartCoroutine(COR_UpdateScene());
            if (muteEffect) {
                muteEffect.TransitionTo(0.1f);
            }
        }
        else {
            Debug.LogError("Cutscene data error!");
        }
    }

    public void ForceStop() {
        if (_CurrentAudioSource != null) {
            AudioManager.Instance.Stop(_CurrentAudioSource, 2f);
        }
        SubtitlesController subtitles = GameSettings.Instance.SubtitlesController;
        if (subtitles) {
            subtitles.HideText(true);
        }
        // Stops COR_UpdateScene so its own cleanup and callback do not run a second time.
        StopAllCoroutines();
        if (normalSnapshot) {
            normalSnapshot.TransitionTo(1.5f);
        }
        if (_FinishCallback != null) {
            _FinishCallback();
        }
        GameSettings.Instance.mainCamera.GetComponent<Camera>().farClipPlane = 3700f;
        // Clearing this stops Update calling ForceStop every frame while the button is still held.
        _IsVoiceOverRunning = false;

    }

    private IEnumerator COR_UpdateScene() {
        if (showTutorial) {
            yield return StartCoroutine(COR_UpdateTutorial());
            yield return new WaitForSeconds(1);
        }
        SubtitlesController subtitles = GameSettings.Instance.SubtitlesController;
        // Set only after the tutorial, so holding attack during the prompt never skips.
        _IsVoiceOverRunning = true;
        if (subtitles != null) {
            subtitles.SetCutSceneImage(comixImage);
            while (_ClipIndex < _ClipQuantity) {
                _CurrentAudioSource = AudioManager.Instance.Play(cutsceneData[_ClipIndex].voiceOverClip, transform.position);
                subtitles.ShowText(cutsceneData[_ClipIndex].subtitles, true);
                // Timing counts frame time instead of polling the AudioSource, so the subtitle
                // hides after the clip length and the next line starts after the delay too.
                // Example: 3s clip, 1.5s delay gives the hide at 3s and the next line at 4.5s plus
                // a frame.
                float currentClipLength = _CurrentAudioSource.clip.length;
                float currentClipTime = 0;
                while (currentClipTime < currentClipLength) {
                    currentClipTime += Time.deltaTime;
                    yield return null;
                }
                subtitles.HideText();
                while (currentClipTime < currentClipLength + cutsceneData[_ClipIndex].delay) {
                    currentClipTime += Time.deltaTime;
                    yield return null;
                }
                _ClipIndex += 1;
                yield return null;
            }            
            subtitles.HideText(true);
        }
        else {
            // Without subtitles no lines play, but sound, view and callback are still restored.
            Debug.Log("Subtitles controller not found in cutscene");
        }
        if (normalSnapshot) {
            normalSnapshot.TransitionTo(1.5f);
        }
        if (_FinishCallback != null) {
            _FinishCallback();
        }
        GameSettings.Instance.mainCamera.GetComponent<Camera>().farClipPlane = 3700f;
        _IsVoiceOverRunning = false;
    }
    private IEnumerator COR_UpdateTutorial()
    {
        SubtitlesController subtitles = GameSettings.Instance.SubtitlesController;
        if (subtitles)
        {
            subtitles.ShowTutorial();
            bool wasClick = false;
            while (!wasClick)
            {
                wasClick =GameInput.Instance.InteractButtonDown;
                yield return null;
            }
            subtitles.HideTutorial();
        }
    }
    private void Update() {
        if (_IsVoiceOverRunning) {
            if (GameInput.Instance.AttackButton) {
                _InteractHoldDuration += Time.deltaTime;
            }
            else {
                _InteractHoldDuration = 0f;
            }
            // The hold must be continuous; releasing resets it, so two 0.3s presses do not skip.
            if (_InteractHoldDuration > 0.5f) {
                ForceStop();
            }
        }
    }
}
