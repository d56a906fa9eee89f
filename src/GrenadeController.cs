/*
 * Spawns a grenade at the left hand and throws it along the main camera's forward axis. When the
 * grenade reports a collision, it damages nearby enemies, frees the explosion effect and destroys
 * the grenade. SendThemToHell runs the spawn and then the throw. Explosion depends on Throw having
 * cached the enemy spawn system first.
 */
using UnityEngine;

public class GrenadeController : MonoBehaviour
{
    public GameObject GrenadePrefab;
    public int DmgFromGranade = 50;
    public float ThrowForce;
    public Transform LeftHandPosition;
    public float DmgDistance;
    public GameObject GrenadeExplodeSound;


    private GameObject _GrenadeClone;
    private Rigidbody _GrenadeRigidbody;
    private SphereCollider _GrenadeCollider;
    private EnemySpawnSystem _EnemySpawnSystem;
    private int _ExplosionCount;
    
    private void Throw()
    {
       _EnemySpawnSystem = GameSettings.Instance.EnemySystem;

        _GrenadeRigidbody = _GrenadeClone.GetComponent<Rigidbody>();
        _GrenadeCollider = _GrenadeClone.GetComponent<SphereCollider>();

        _GrenadeRigidbody.useGravity = true;
        // Gravity and the collider are turned on only at the moment of the throw.
        _GrenadeRigidbody.AddForce(GameSettings.Instance.mainCamera.transform.forward * ThrowForce);
        _GrenadeCollider.enabled = true;

    }

    /// <summary>
    /// Only the last grenade clone is tracked for the throw; each grenade hands itself to Explosion.
    /// </summary>
    private void InstantiateGrenade()
    {
        _GrenadeClone = Instantiate(GrenadePrefab, LeftHandPosition.transform.position, transform.rotation);
    }

    public void Explosion(GameObject grenade)
    {

        // Every non-null enemy within DmgDistance of the grenade takes DmgFromGranade once, with
        // no falloff by distance.
        foreach(EnemyController enemy in _EnemySpawnSystem.Enemies)
        {
            if (enemy != null)
            {
                float dist = Vector3.Distance(enemy.transform.position, grenade.transform.position);
                if (dist <= DmgDistance)
                {
                    enemy.ApplyDamage(DmgFromGranade);
                }
            }
        }

        GameObject grenadeExplosion = grenade.transform.GetChild(0).gameObject;
        if(grenadeExplosion != null)
        {
            grenadeExplosion.SetActive(true);
            // Unparenting keeps the explosion effect alive when the grenade is destroyed below.
            grenadeExplosion.transform.parent = null;
        }
        
        AudioManager.Instance.Play(GrenadeExplodeSound, grenade.transform.position, 1);
        _ExplosionCount++;
        // The equality test unlocks the achievement once, on the 25th explosion handled by this
        // controller.
        if (_ExplosionCount == 25)
        {
            GameAchievements.Instance.Unlock("bomberman");
        }

        Destroy(grenade);
    }

    public void SendThemToHell()
    {
        InstantiateGrenade();
        Throw();
    }

    private void Awake()
    {
        // Scales the inspector value once at startup, so 10 becomes 1500.
        ThrowForce = ThrowForce * 150;
    }

}
