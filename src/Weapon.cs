using UnityEngine;

/// <summary>
/// Weapon class built on the basic launcher.
/// </summary>
public class Weapon : BasicLauncher
{
    public enum WeaponType
    {
        Gun,
        Rifle
    }

    public WeaponType weaponType;           // Type of weapon. To be used in game logic

    public bool IsShotgun;                  // Is the weapon a shotgun. To be used in game logic

    public int price = 100;                 // The price of the weapon in coins. Used in the shop

    [Range(0, 10)]
    public float attackForce = 10;          // The force of the attack

    [Range(0, 10)]
    public float accuracy = 10;

    /// <summary>
    /// Subscribe to the round end event so the weapon gets destroyed
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();

        RoundController rndCtrl = GameSettings.Instance.CurrentRoundController;
        if (rndCtrl)
        {
            // Weapons made with no round controller present are never destroyed at round end.
            rndCtrl.SpawnSystem.RoundEnd += DestroyWeapon;
        }
    }

    /// <summary>
    /// Set the weapon to disabled.
    /// </summary>
    public void DisableWeapon()
    {
        IsEnabled = false;
    }

    /// <summary>
    /// Set the weapon to enabled
    /// </summary>
    public void EnableWeapon()
    {
        IsEnabled = true;
    }

    /// <summary>
    /// Refresh the weapon data.
    /// </summary>
    public void RefreshWeapon()
    {
        OnUpdate();
    }

    /// <summary>
    /// Getter for the current magazine size.
    /// </summary>
    public int CurrentMagazineSize
    {
        get
        {
            // Rounds left in the loaded magazine, not its capacity.
            return _ammoCount;
        }
    }

    /// <summary>
    /// Reload if there are no more ammo in the magazine
    /// </summary>
    protected override void OnUpdate()
    {
        // Reloads only when empty and a spare magazine exists; each reload uses one magazine from
        // the player's stats.
        if (_ammoCount <= 0 && GameSettings.Instance.PlayerStats.AmmoMagazines > 0)
        {
            Reload();
            GameSettings.Instance.PlayerStats.AmmoMagazines--;
        }
    }

    /// <summary>
    /// Destroys the weapon.
    /// </summary>
    private void DestroyWeapon()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Unsubscribe the weapon from the event.
    /// </summary>
    void OnDestroy()
    {
        // GameSettings may already be gone during scene unload, so the check avoids touching it
        // then.
        if (GameSettings.Instance)
        {
            RoundController rndCtrl = GameSettings.Instance.CurrentRoundController;
            if (rndCtrl)
            {
                // Without unsubscribing, the event would keep a reference to this destroyed weapon
                // and call Destroy on it at round end.
                rndCtrl.SpawnSystem.RoundEnd -= DestroyWeapon;
            }
        }
    }
    
}
