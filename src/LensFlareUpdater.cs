/*
 * Drives a LensFlare's brightness through the game's load-reset cycle. The flare starts dark and
 * registers with GameController; OnLoadReset then starts a fade toward zero, and OnLoad stops any
 * running fade and restores the configured brightnnes. Without a LensFlare on the same object, the
 * component disables itself in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LensFlareUpdater : MonoBehaviour, ILoading
{
    #region Variaveis
    protected LensFlare _LensFlare;
    public float brightnnes = 1.0f;
    #endregion

    #region Methods Unity 
    private void Awake()
    {
        _LensFlare = GetComponent<LensFlare>();

        if (_LensFlare == null)
        {
            Debug.LogError("Lens flare not found!");
            this.enabled = false; 
        }        
    }

    /// <summary>
    /// Chamado ao iniciar o sistema de load reset
    /// </summary>
    public void OnLoadReset()
    {
        if(this.gameObject.activeInHierarchy)
        {
            DoFadeOut();
        }
    }

    private void DoFadeOut()
    {
        StartCoroutine(COR_DoFade(10.0f));
    }

    /// <summary>
    /// chamado após Load reset
    /// </summary>
    public void OnLoad()
    {
        if (_LensFlare)
        {
            // Stops a fade that is still running, so it cannot dim the restored brightness.
            StopAllCoroutines();
            _LensFlare.brightness = brightnnes;
        }
    }

    public virtual void Start()
    {
        _LensFlare.brightness = 0;
        Singleton<GameController>.Instance.AddToLoadResetObjects(this);
    }

    protected virtual void OnEnable()
    {
        _LensFlare.brightness = 0;
        Singleton<GameController>.Instance.AddToLoadResetObjects(this);
    }
    #endregion

    #region Methods Normal
    private IEnumerator COR_DoFade(float duration)
    {
        float elapsedTime = 0.0f;
        float time = duration;

        while (elapsedTime < time)
        {
            var t = elapsedTime / time;
            // Each frame moves the fraction t of the remaining brightness toward zero, so the drop
            // speeds up as t grows; at t = 0.5, a brightness of 0.8 becomes 0.4.
            _LensFlare.brightness = Mathf.Lerp(_LensFlare.brightness, 0.0f, t);

            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
    #endregion
}
