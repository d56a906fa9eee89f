using System.Collections;
using UnityEngine;

/// <summary>
/// The level's weapon store. Its activator opens it and the start button closes it; the store panel fades in and
/// out through its CanvasGroup, and IsFadeCurrently is true while it does.
/// </summary>
public class WeaponStore : MonoBehaviour
{
    public GameObject storePanel;
    public StoreActivatorItem activator;
    public float fadeDuration = 0.5f;

    public bool IsEnabled { get; private set; }

    public bool IsFadeCurrently { get; private set; }

    public WeaponItem CurrentGun { get; set; }

    public StoreActivatorItem Activator
    {
        get { return activator; }
    }

    private void Awake()
    {
        Singleton<GameSettings>.Instance.WeaponStore = this;
        storePanel.GetComponent<CanvasGroup>().alpha = 0f;
        storePanel.SetActive(false);
    }

    public void EnableStore()
    {
        IsEnabled = true;
        storePanel.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(COR_Fade(1f));
    }

    public void DisableStore()
    {
        IsEnabled = false;
        StopAllCoroutines();
        StartCoroutine(COR_Fade(0f));
    }

    private IEnumerator COR_Fade(float alpha)
    {
        IsFadeCurrently = true;
        CanvasGroup group = storePanel.GetComponent<CanvasGroup>();
        float startAlpha = group.alpha;
        for (float time = 0f; time < fadeDuration; time += Time.deltaTime)
        {
            group.alpha = Mathf.Lerp(startAlpha, alpha, time / fadeDuration);
            yield return null;
        }
        group.alpha = alpha;
        storePanel.SetActive(IsEnabled);
        IsFadeCurrently = false;
    }
}
