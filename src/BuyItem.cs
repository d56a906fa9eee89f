/*
 * A store button that buys ammo, grenades or slow-motion tokens with cash while the weapon store
 * is enabled. OnSelect and OnDeselect send pointer enter and exit events to the Unity button so it
 * shows its hover state. OnClick invokes the button's listeners and then tries the purchase. The
 * price label is written once in Start and recolored each frame to show whether the player can
 * afford it. Every purchase needs enough cash and a current weapon, and a refused purchase plays
 * the menu's error sound.
 */
using AlviLix.BasicApi;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BuyItem : MonoBehaviour, IUiItem
{
    public enum ItemType
    {
        Ammo,
        Grenade,
        SlowToken
    }

    public Button button;
    public ItemType itemType;
    public Text priceText;

    public int price = 50;
    public Color noCashTextColor = Color.red;

    /// <summary>
    /// Ensures enter and exit events are each sent once per change of selection, not on every call.
    /// </summary>
    private bool m_WasSelected = false;
    private Color m_StartTextColor;

    public void OnSelect()
    {
        if (!m_WasSelected && Singleton<GameSettings>.Instance.WeaponStore.IsEnabled)
        {
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(button.gameObject, pointer, ExecuteEvents.pointerEnterHandler);
            m_WasSelected = true;
        }
    }

    public void OnDeselect()
    {
        if (m_WasSelected)
        {
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(button.gameObject, pointer, ExecuteEvents.pointerExitHandler);
            m_WasSelected = false;
        }
    }

    public void OnClick()
    {
        if (Singleton<GameSettings>.Instance.WeaponStore.IsEnabled)
        {
            button.onClick.Invoke();
            TryBuy();
        }
    }

    private void TryBuy()
    {
        // Ammo needs only cash and a current weapon. Grenades and tokens also need the weapon to
        // have rounds in its magazine or spare magazines left.
        if (Singleton<GameSettings>.Instance.PlayerStats.Cash >= price && Singleton<GameSettings>.Instance.WeaponController.CurrentWeapon != null)
        {
            if (itemType == ItemType.Ammo)
            {
                ++Singleton<GameSettings>.Instance.PlayerStats.AmmoMagazines;
                Singleton<GameSettings>.Instance.PlayerStats.SubCash(this.price);
                return;
            } else if (this.itemType == ItemType.Grenade)
            {
                if (Singleton<GameSettings>.Instance.WeaponController.CurrentWeapon.CurrentMagazineSize != 0 || Singleton<GameSettings>.Instance.WeaponController.CurrentWeapon.CurrentMagazineQuantity != 0 )
                {
                    ++Singleton<GameSettings>.Instance.PlayerStats.GrenadeQuantity;
                    Singleton<GameSettings>.Instance.PlayerStats.SubCash(this.price);
                    return;
                }
            }

            // Reached for a grenade only when the weapon check above refused it, because a
            // successful purchase has already returned.
            if (this.itemType == ItemType.Grenade)
            {
                Singleton<GameMenu>.Instance.PlayErrorAudio();
            }


            // Ammo never reaches this point, since its branch always returns.
            if (this.itemType == ItemType.SlowToken)
            {
                if (Singleton<GameSettings>.Instance.WeaponController.CurrentWeapon.CurrentMagazineSize != 0 || Singleton<GameSettings>.Instance.WeaponController.CurrentWeapon.CurrentMagazineQuantity != 0)
                {
                    ++Singleton<GameSettings>.Instance.PlayerStats.SlowMotionTokken;
                    Singleton<GameSettings>.Instance.PlayerStats.SubCash(this.price);
                    return;
                }
            }

            // Reached for a token only when the weapon check above refused it.
            if (this.itemType == ItemType.SlowToken)
            {
                Singleton<GameMenu>.Instance.PlayErrorAudio();
            }
        }
        else
        {
            Singleton<GameMenu>.Instance.PlayErrorAudio();
        }
    }

    // Use this for initialization
    void Start()
    {
        if (this.priceText)
        {
            this.priceText.text = this.price + "$";
            // The authored color is saved before the first recolor so it can be restored whenever
            // cash is sufficient.
            this.m_StartTextColor = priceText.color;
            SetTextColor();
        }
        else
        {
            Debug.LogError("text component not found!");
        }
    }

    // Update is called once per frame
    void Update()
    {
        UpdateTextColor();
    }

    private void UpdateTextColor()
    {
        // Recoloring pauses while the store is fading, so the label keeps its last color during
        // the fade.
        if (Singleton<GameSettings>.Instance.WeaponStore.IsEnabled && !Singleton<GameSettings>.Instance.WeaponStore.IsFadeCurrently)
        {
            SetTextColor();
        }
    }

    private void SetTextColor()
    {
        if (this.priceText)
        {
            // With a price of 50, cash of 49 shows the no-cash color and cash of 50 shows the
            // normal color.
            if (Singleton<GameSettings>.Instance.PlayerStats.Cash >= this.price)
            {
                priceText.color = m_StartTextColor;
            }
            else
            {
                priceText.color = this.noCashTextColor;
            }
        }
    }
}
