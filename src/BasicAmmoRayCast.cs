using UnityEngine;

/// <summary>
/// A round of a ray weapon. On its first update it casts one ray along the weapon handle, spawns the hit effect
/// (alien blood on an enemy, whose hit also turns the crosshair red) and damages what it hit; it goes after lifeTime.
/// </summary>
public class BasicAmmoRayCast : MonoBehaviour
{
    public GameObject _hitPrefab;
    public GameObject _hitPrefabOpty;
    public GameObject _AlienBlood;
    public float _fireDistance = 100f;
    public float lifeTime = 1f;

    protected Crosshair _crosshair;

    private bool _WasFired;

    private void Start()
    {
        OnStart();
    }

    private void Update()
    {
        OnUpdate();
    }

    protected virtual void OnStart()
    {
        Destroy(gameObject, lifeTime);
    }

    protected virtual void OnUpdate()
    {
        if (_WasFired)
        {
            return;
        }
        _WasFired = true;

        WeaponController weaponController = GameSettings.Instance.WeaponController;
        Transform handle = weaponController.weaponHandle.transform;
        RaycastHit hit;
        if (Physics.Raycast(new Ray(handle.position, handle.forward), out hit, _fireDistance) && weaponController.CurrentWeapon)
        {
            SpawnHit(hit.collider, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal), weaponController.CurrentWeapon.attackForce);
        }
    }

    protected virtual void SpawnHit(Collider col, Vector3 position, Quaternion rotation, float hitForce = 1)
    {
        bool isEnemy = col.GetComponentInParent<EnemyController>() != null;
        GameObject effect = isEnemy ? _AlienBlood : _hitPrefab;
        if (effect != null)
        {
            Instantiate(effect, position, rotation);
        }
        if (isEnemy)
        {
            _crosshair = GameSettings.Instance.crosshair.GetComponent<Crosshair>();
            _crosshair.StartUpdateCrosshairColor();
        }
        DamageTarget(col.gameObject, hitForce);
    }

    /// <summary>
    /// The damage goes to ApplyDamage on the target and its parents, an enemy's or a barrel's. A hit on a live
    /// enemy's head part does more and counts as a headshot.
    /// </summary>
    protected void DamageTarget(GameObject target, float damage)
    {
        EnemyBodyPart bodyPart = target.GetComponent<EnemyBodyPart>();
        EnemyController enemy = target.GetComponentInParent<EnemyController>();
        if (bodyPart != null && bodyPart.enabled && bodyPart.isHead && enemy != null && !enemy.IsDead)
        {
            damage *= bodyPart.damageMultiplier;
            Singleton<GameSettings>.Instance.PlayerStats.Headshots++;
        }
        target.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
    }
}
