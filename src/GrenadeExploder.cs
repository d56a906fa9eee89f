/*
 * Reports a grenade's first collision with anything not tagged Player to the GrenadeController
 * fetched in Awake; the flag stops later collisions from exploding it twice.
 */
using UnityEngine;

public class GrenadeExploder : MonoBehaviour
{
    private GrenadeController _GrenadeController;
    private bool _IsExploding;

    private void OnCollisionEnter(Collision collision)
    {
        if (!_IsExploding && collision.gameObject.tag != "Player")
        {
            _GrenadeController.Explosion(gameObject);
            _IsExploding = true;
        }
    }

    private void Awake()
    {
        _GrenadeController = GameSettings.Instance.GrenadeController;
    }
}
