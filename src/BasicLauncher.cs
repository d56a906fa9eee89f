using UnityEngine;

/// <summary>
/// Base of the weapons. While it is enabled, held and the attack button is down, and no menu or gazed UI item takes
/// the press, it fires its ammo prefab from the muzzle, one round a shot and at most one shot every fireRate seconds;
/// no shot leaves during reloadTime after a Reload, which fills the magazine.
/// </summary>
public class BasicLauncher : MonoBehaviour
{
    public GameObject ammoPrefab;
    public Transform muzzle;
    public int magazineSize = 12;
    public float fireRate = 0.25f;
    public float reloadTime = 1f;

    protected int _ammoCount;

    private float _NextShotTime;
    private float _ReloadEndTime;

    public bool IsEnabled { get; set; }

    public bool ReloadingIsRunning
    {
        get { return Time.time < _ReloadEndTime; }
    }

    /// <summary>
    /// The spare magazines, which are the player's.
    /// </summary>
    public int CurrentMagazineQuantity
    {
        get { return Singleton<GameSettings>.Instance.PlayerStats.AmmoMagazines; }
    }

    private void Awake()
    {
        _ammoCount = magazineSize;
        IsEnabled = true;
    }

    private void Start()
    {
        OnStart();
    }

    private void Update()
    {
        OnUpdate();

        bool isHeld = Singleton<GameSettings>.Instance.WeaponController.CurrentWeapon == this;
        if (IsEnabled && isHeld && Singleton<GameInput>.Instance.AttackButton && _ammoCount > 0 && !ReloadingIsRunning
            && Time.time >= _NextShotTime && !Singleton<GameController>.Instance.IsAnyGUIActive
            && !Singleton<GameController>.Instance.UiSelectorDetectedItem)
        {
            _NextShotTime = Time.time + fireRate;
            _ammoCount--;
            Transform from = muzzle != null ? muzzle : transform;
            Instantiate(ammoPrefab, from.position, from.rotation);
        }
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnUpdate()
    {
    }

    public void Reload()
    {
        _ammoCount = magazineSize;
        _ReloadEndTime = Time.time + reloadTime;
    }
}
