using UnityEngine;

/// <summary>
/// Shows the start button only while a gun is equipped and the WeaponStore on this object is
/// enabled.
/// </summary>
public class StartGameButtonUpdater : MonoBehaviour
{
    public GameObject startGameButton;

    private bool m_IsActive = false;

    private WeaponStore store;

    private void Awake()
    {
        if (startGameButton == null)
        {
            Debug.LogError("Start game button not found!");
            enabled = false;
            
        } else {
            store = GetComponent<WeaponStore>();
            // Hidden at start; Update shows it once a gun is active.
            startGameButton.SetActive(false);
        }
    }

    private void Update()
    {
        WeaponController weaponController = Singleton<GameSettings>.Instance.WeaponController;

        if (weaponController != null)
        {
            //If gun is disabled or store is disabled...
            if (!weaponController.AnyGunIsActive && m_IsActive || !store.IsEnabled)
            {
                //... and object is active -> deactive
                if (startGameButton.activeSelf)
                {
                    startGameButton.SetActive(false);
                    m_IsActive = false;
                }
            }
			//If Gun is active, store is enabled and button is not active...
			if (weaponController.AnyGunIsActive && !m_IsActive && !startGameButton.activeSelf && store.IsEnabled)
            {
                // m_IsActive keeps this from setting the button active again every frame.
                startGameButton.SetActive(true);
                m_IsActive = true;
            }
        }
    }
}
