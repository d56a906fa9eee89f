/*
 * Keeps its firing point aimed at the player each frame and spawns beam effects from there on
 * request. StartShooting spawns one BeamWave as a child, which is removed after a second. The flag
 * then stays set, so later calls spawn nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TripodBeamShoot : MonoBehaviour
{

    public GameObject BeamWave;
    public GameObject CastBeam;
    public GameObject StartShootingPlace;
    private bool isShooting;

    public void StartShooting()
    {
        StartCoroutine(BeamSchooting());
    }
    void Update()
    {
        StartShootingPlace.transform.LookAt(GameSettings.Instance.player.transform);

    }
    public void CastShot()
    {
        // CastBeam is spawned without a parent, so it does not follow the firing point.
        Instantiate(CastBeam, StartShootingPlace.transform.position, StartShootingPlace.transform.rotation);
    }
    public void KillPlayer()
    {
        GameSettings.Instance.Player.KillPlayer();
    }

    IEnumerator BeamSchooting()
    {
        while (!isShooting) {
            GameObject go = Instantiate(BeamWave, StartShootingPlace.transform.position, StartShootingPlace.transform.rotation);
            go.transform.parent = gameObject.transform;
            Destroy(go, 1);
            isShooting = true;
       }
       
       
        yield return null;
    }
}
