/*
 * When a particle hits an object tagged Enemy, applies DamageFromExplosion to the EnemyController
 * on that object or, when it has none, to one found on it or its parents.
 */
using UnityEngine;

public class DamageFromParticle : MonoBehaviour
{
    EnemyController _enemy;
    public int DamageFromExplosion = 1;
    void OnParticleCollision(GameObject other)
    {
        if (other.CompareTag("Enemy"))
        {
            _enemy = other.GetComponent<EnemyController>();
            if (_enemy != null)
            {
                _enemy.ApplyDamage(DamageFromExplosion);
            }
            else
            {
                _enemy = other.GetComponentInParent<EnemyController>();
                _enemy.ApplyDamage(DamageFromExplosion);
            }
        }
    }
}
