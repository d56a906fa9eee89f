/*
 * On its first collision, at any relative speed since a magnitude is never negative, spawns
 * explosion and smoke effects and destroys this object a second later. The flag stops repeats
 * during that second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnCollisionDestroy : MonoBehaviour
{


    public GameObject ExplosionParticle;
    public ParticleSystem SmokeParticle;
    private bool _HasExploded;

    void OnCollisionEnter(Collision col )
    {

        if (!_HasExploded && col.relativeVelocity.magnitude >= 0)
        {
            _HasExploded = true;

            Instantiate(ExplosionParticle,transform.position,transform.rotation);
            Instantiate(SmokeParticle, transform.position, transform.rotation);
            StartCoroutine(COR_DelayDestroy());
            
        }
       
    }
    IEnumerator COR_DelayDestroy()
    {
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }
    
}
