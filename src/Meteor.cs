/*
 * Counts a meteor down to its burn phase, then spawns destroyEffect as a child every burnInterval
 * seconds. 1.88 seconds after timeToDestroy reaches zero, it plays destroySound, spawns
 * exploEffect and destroys itself; with the default 5, burning starts at 5 s and the explosion
 * comes at 6.88 s.
 */
using UnityEngine;

public class Meteor : MonoBehaviour
{
    public float timeToDestroy = 5;
    public float burnInterval = 0.220f;
    public GameObject destroyEffect;
    public GameObject exploEffect;
    public GameObject destroySound;
    GameObject effect;
    float _BurnInterval;

    void Update()
    {
        timeToDestroy -= Time.deltaTime;

        if(timeToDestroy <= 0)
        {
            // _BurnInterval starts at zero, so the first effect appears on the frame the countdown
            // ends.
            if(_BurnInterval <= 0)
            {
                effect = Instantiate(destroyEffect, transform.position, transform.rotation);
                effect.transform.parent = transform;

                _BurnInterval = burnInterval;
            }
            else
            {
                _BurnInterval -= Time.deltaTime;
            }

            if(timeToDestroy + 1.88f <= 0)
            {
                Singleton<AudioManager>.Instance.Play(destroySound, transform.position, 1f);
                Instantiate(exploEffect, transform.position, transform.rotation);
                Destroy(gameObject);
            }


        }
    }
}
