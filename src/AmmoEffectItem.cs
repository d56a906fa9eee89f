/*
 * Pulses a UI image's alpha up and down while the weapon store is enabled, a gun slot exists and
 * the player's spare magazines are at or below a threshold, and otherwise keeps the image fully
 * transparent. Start saves the image's authored color and a transparent copy of it. Update then
 * moves one progress value between 0 and 1 and reverses direction at each end.
 */
using UnityEngine;
using UnityEngine.UI;
using AlviLix.BasicApi;

public class AmmoEffectItem : MonoBehaviour
{
    /// <summary>
    /// The pulse shows while AmmoMagazines is at most this value, so with 1 it shows at 1 magazine
    /// and at 0.
    /// </summary>
    public int minAmmoToShow = 1;
    /// <summary>
    /// Progress gained per second. At 4, one fade takes about a quarter second and a full
    /// in-and-out pulse about half a second.
    /// </summary>
    public float effectSpeed = 4f;

    private Image _EffectImage;
    private Color _StartColor;
    private Color _DisabledColor;

    private bool _IsFadeIn = true;
    /// <summary>
    /// Blend factor shared by both directions. It can overshoot slightly past 1 or below 0 on the
    /// frame before the direction flips.
    /// </summary>
    private float _Progress;

    private void Start()
    {
        _EffectImage = GetComponent<Image>();
        _StartColor = _EffectImage.color;
        _DisabledColor = new Color(this._StartColor.r, this._StartColor.g, this._StartColor.b, 0f);
        _EffectImage.color = _DisabledColor;
    }

    private void Update()
    {
        if (Singleton<GameSettings>.Instance != null && Singleton<GameSettings>.Instance.WeaponStore != null && Singleton<GameSettings>.Instance.WeaponStore.IsEnabled)
        {
            if (Singleton<GameSettings>.Instance.WeaponController.GunSlot != null && Singleton<GameSettings>.Instance.PlayerStats.AmmoMagazines <= minAmmoToShow)
            {
                if (_IsFadeIn)
                {
                    if (_Progress < 1f)
                    {
                        _EffectImage.color = Color.Lerp(this._DisabledColor, this._StartColor, this._Progress);
                        _Progress += Time.deltaTime * effectSpeed;
                    }
                    else
                    {
                        _IsFadeIn = false;
                    }
                }

                if (!_IsFadeIn)
                {
                    if (_Progress > 0f)
                    {
                        // Fading out blends from start toward disabled by 1 - progress, so at
                        // progress 0.75 the image sits a quarter of the way to transparent, the
                        // same color the fade-in showed at 0.75.
                        _EffectImage.color = Color.Lerp(this._StartColor, this._DisabledColor, (1f - this._Progress));
                        _Progress -= Time.deltaTime * effectSpeed;
                    }
                    else
                    {
                        _IsFadeIn = true;
                    }
                }
            }
            else
            {
                _EffectImage.color = this._DisabledColor;
            }
        }
        else
        {
            _EffectImage.color = this._DisabledColor;
        }
    }

}
