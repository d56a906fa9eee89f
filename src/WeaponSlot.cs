/*
 * Each frame copies the sprite of the store's current gun image into this slot's image, unless
 * both refer to the same Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSlot : MonoBehaviour
{
	public Image weaponImage;

	public Image WeaponImage
	{
		get
		{
			return weaponImage;
		}
	}

	private void Update()
	{
		if (Singleton<GameSettings>.Instance.WeaponStore.CurrentGun)
		{
			if (Singleton<GameSettings>.Instance.WeaponStore.CurrentGun.WeaponImage != WeaponImage)
			{
				WeaponImage.sprite = Singleton<GameSettings>.Instance.WeaponStore.CurrentGun.WeaponImage.sprite;
			}
		}
	}
}
