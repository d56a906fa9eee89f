/*
 * Shows ammo, magazine, grenade and slow-token counts on a separate HUD camera for showTime
 * seconds after the HUD button is pressed during the attack phase. Show refreshes the texts before
 * enabling the camera, so the first frame shows current values. While the HUD is visible, Update
 * counts down and refreshes the texts every frame.
 */
using AlviLix.BasicApi;
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    public Text ammoCurrent;            // Ammo in the clip
    public Text ammoMagazines;          // Number extra magazines

    public Text grenade;
    public Text slowToken;

    public GameObject hudCamera;

    private bool isVisible = false;

    /// <summary>
    /// Seconds left before the HUD hides itself. It is reset to showTime only when Update opens the
    /// HUD.
    /// </summary>
    private float currentShowTime = 0;

    private RectTransform _CanvasTransform;

    public float showTime = 1.5f;

    public void Show()
    {
        this.Refresh();
        this.hudCamera.SetActive(true);
        isVisible = true;
    }

    public void Hide()
    {
        this.hudCamera.SetActive(false);
        isVisible = false;
    }

    public void Refresh()
    {
        this.ammoCurrent.text = "(" + Singleton<GameSettings>.Instance.WeaponController.CurrentWeapon.CurrentMagazineSize + ")";
        this.ammoMagazines.text = "x " + Singleton<GameSettings>.Instance.PlayerStats.AmmoMagazines;
        this.grenade.text = "x " + Singleton<GameSettings>.Instance.PlayerStats.GrenadeQuantity;
        this.slowToken.text = "x " + Singleton<GameSettings>.Instance.PlayerStats.SlowMotionTokken;
    }

    private void Update ()
    {
        // A press while the HUD is already visible does not extend the timer.
        if (!isVisible && Singleton<GameInput>.Instance.HudButtonDown && Singleton<GameController>.Instance.IsAttackPhase)
        {
            this.Show();
            currentShowTime = showTime;
        }

        if (this.isVisible)
        {
			this.currentShowTime -= Time.deltaTime;
            if (this.currentShowTime <= 0.0f)
            {
                this.Hide();
            }
        }

		// Checked again because Hide above may have just cleared the flag, which skips the refresh
		// on the frame the HUD closes.
		if (this.isVisible)
			this.Refresh ();
	}

    void Start ()
    {
		
	}
}
