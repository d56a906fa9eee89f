/*
 * Store entry for one weapon prefab. While the store is enabled, it passes gaze hover and clicks
 * to its Button, and a click tries to buy the weapon. With enough cash and a different gun
 * equipped, it spawns an inactive copy, hands it to the weapon controller, records itself as the
 * store's current gun and deducts the price. Every frame it recolours the price label to show
 * whether the player can afford the weapon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WeaponItem : MonoBehaviour, IUiItem
{
	public GameObject weaponPrefab;
	public Button button;
	public Color selectedColor;
	public Text priceText;

	public Color noCashTextColor = Color.red;

	private GameObject m_WeaponInstance;
	private Weapon m_Weapon;
	private bool m_WasSelected;

	private Image m_WeaponImage;

	private Color m_StartTextColor;

	public void OnSelect()
	{
		// The selector calls OnSelect every frame, and m_WasSelected limits the pointer enter
		// event to once per hover.
		if (!m_WasSelected && Singleton<GameSettings>.Instance.WeaponStore.IsEnabled)
		{
			if (button != null)
			{
				PointerEventData data = new PointerEventData(EventSystem.current);
				ExecuteEvents.Execute(button.gameObject, data, ExecuteEvents.pointerEnterHandler);
			}
			m_WasSelected = true;
		}
	}

	public void OnDeselect()
	{
		if (m_WasSelected)
		{
			if (button != null)
			{
				PointerEventData data = new PointerEventData(EventSystem.current);
				ExecuteEvents.Execute(button.gameObject, data, ExecuteEvents.pointerExitHandler);
			}
			m_WasSelected = false;
		}
	}

	public void OnClick()
	{
		if (Singleton<GameSettings>.Instance.WeaponStore.IsEnabled)
		{
			if (button != null)
			{
				button.onClick.Invoke();
			}
			TryBuyWeapon();
		}
	}


	public Image WeaponImage
	{
		get
		{
			if (m_WeaponImage == null)
			{
				m_WeaponImage = button.gameObject.transform.FindChild("GunImage").GetComponent<Image>();
			}

			return m_WeaponImage;
		}
	}

	private void TryBuyWeapon()
	{
		// Example: cash of 500 against a price of 300 buys the weapon and leaves 200. Clicking the
		// same item again plays the error sound because it is already the current gun.
		WeaponItem currentGunItem = Singleton<GameSettings>.Instance.WeaponStore.CurrentGun;

		//Wenn genug kash vorhanden, und das Weapon nicht schon verwendet wird
		if (Singleton<GameSettings>.Instance.PlayerStats.Cash >= m_Weapon.price && currentGunItem != this)
		{
			CreateWeaponInstance();

			Singleton<GameSettings>.Instance.WeaponController.GunSlot = m_WeaponInstance;
			Singleton<GameSettings>.Instance.WeaponStore.CurrentGun = this;
			Singleton<GameSettings>.Instance.PlayerStats.SubCash(m_Weapon.price);

		}
		else
		{
			Singleton<GameMenu>.Instance.PlayErrorAudio();
		}
	}

	private void Start()
	{
		m_Weapon = weaponPrefab.GetComponent<Weapon>();

		if (priceText)
		{
			priceText.text = m_Weapon.price + "$";
			m_StartTextColor = priceText.color;
			SetTextColor();
		}
		else
		{
			Debug.LogError("text component not found!");
		}
	}

	private void CreateWeaponInstance()
	{
		m_WeaponInstance = Instantiate(weaponPrefab);
		// From here on the price is read from the spawned copy rather than from the prefab.
		m_Weapon = m_WeaponInstance.GetComponent<Weapon>();
		m_WeaponInstance.SetActive(false);
	}

	private void Update()
	{
		UpdateTextColor();
	}

	private void UpdateTextColor()
	{
		//Wenn der Store aktiv ist und nicht gerade fadet... 
		if (m_Weapon && Singleton<GameSettings>.Instance.WeaponStore.IsEnabled && !Singleton<GameSettings>.Instance.WeaponStore.IsFadeCurrently)
		{
			SetTextColor();
		}
	}

	private void SetTextColor()
	{
		if (priceText)
		{
			// Example: cash of 250 against a price of 300 shows noCashTextColor, and cash of 300
			// restores the label's starting colour.
			if (Singleton<GameSettings>.Instance.PlayerStats.Cash >= m_Weapon.price)
			{
				priceText.color = m_StartTextColor;
			}
			else
			{
				priceText.color = noCashTextColor;
			}
		}
	}
}
