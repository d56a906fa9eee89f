/*
 * Fires a spread of raycast pellets from the weapon handle in a single OnUpdate, groups the hits
 * by enemy, and applies each enemy's summed damage at once. OnUpdate builds randomly tilted rays,
 * records enemy hits in EnemyTarget entries and other hits in a miss list, then calls SpawnHit.
 * SpawnHit plays impact and blood effects and sends the damage totals to DamageTarget. OnStart
 * must run first because it creates both lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UltraReal.WeaponSystem
{
    public class ShotgunShooting : BasicAmmoRayCast
    {
        public int ShotQuantity = 20;
        public float AngleVariance = 15;
        private bool _Hit;
        private int _CurrentIndex;
        private bool _wasShoot;
        private EnemyController[] _EnemyControllerInParent;
        private List<EnemyTarget> _Enemies;
        private List<RaycastHit> _MissedShoots;

        protected override void OnStart()
        {
            base.OnStart();

            _Enemies = new List<EnemyTarget>();
            _MissedShoots = new List<RaycastHit>();
        }

        protected override void OnUpdate()
        {
            //create the shoot randomly inside an angle
            Vector3 forwardVec = GameSettings.Instance.WeaponController.weaponHandle.transform.forward;
            Vector3 forwardVecNew;
            float attackForce = GameSettings.Instance.WeaponController.CurrentWeapon.attackForce;
            // Each pellet that hits deals the weapon's attackForce plus 8.
            attackForce += 8;

            if (!_wasShoot)
            {
                // The bound is inclusive, so a ShotQuantity of 20 casts 21 pellets.
                for (_CurrentIndex = 0; _CurrentIndex <= ShotQuantity; _CurrentIndex++)
                {
                    RaycastHit shootHit = new RaycastHit();
                    _Hit = false;

                    int signRoll = UnityEngine.Random.Range(0, 3);

                    // Range(0, 3) with ints returns 0, 1 or 2, so each sign is positive only one
                    // time in three.
                    int angleSign = signRoll == 1 ? 1 : -1;

                    signRoll = UnityEngine.Random.Range(0, 3);
                    int xSign = signRoll == 1 ? 1 : -1;

                    signRoll = UnityEngine.Random.Range(0, 3);
                    int ySign = signRoll == 1 ? 1 : -1;

                    signRoll = UnityEngine.Random.Range(0, 3);
                    int zSign = signRoll == 1 ? 1 : -1;


                    // Each component of the rotation axis lies between -1 and 1.
                    Vector3 randomAxis = new Vector3(UnityEngine.Random.Range(0f, 1f) * xSign, UnityEngine.Random.Range(0f, 1f) * ySign, UnityEngine.Random.Range(0f, 1f) * zSign);
                    // The tilt is a random angle of up to half of AngleVariance times the accuracy
                    // factor: 15 with a factor of 1 gives at most 7.5 degrees.
                    forwardVecNew = Quaternion.AngleAxis((UnityEngine.Random.Range(0f, angleSign * AngleVariance * GameSettings.Instance.WeaponController.maxAttackInacuracyFactor / 2)), randomAxis) * forwardVec;

                    Ray pelletRay = new Ray(GameSettings.Instance.WeaponController.weaponHandle.transform.position, forwardVecNew);
                    //cast the ray and make the animated shoot visible

                    if (!_Hit && _hitPrefab != null && Physics.Raycast(pelletRay, out shootHit, _fireDistance) && GameSettings.Instance.WeaponController.CurrentWeapon)
                    {
                        // A hit on any collider under an EnemyController counts for that enemy, so
                        // pellets on different parts of one enemy add up.
                        GameObject enemy = FindEnemyRoot(shootHit.collider.gameObject);
                        if (_Enemies != null && enemy)
                        {
                            EnemyTarget target = _Enemies.Find(x => x.enemy == enemy);

                            if (target == null)
                            {
                                target = new EnemyTarget(enemy);
                                _Enemies.Add(target);
                            }

                            // Example: three pellets with an attackForce of 4 each add 12, so the
                            // enemy takes 36 in one DamageTarget call.
                            target.AddDamage(attackForce);
                            target.AddHitPoint(shootHit.point);
                            _crosshair = GameSettings.Instance.crosshair.GetComponent<Crosshair>();
                            _crosshair.StartUpdateCrosshairColor();
                        }
                        else
                        {
                            // Hits on anything that is not an enemy are kept for impact effects.
                            _MissedShoots.Add(shootHit);
                        }
                        _Hit = true;
                    }
                }

                RaycastHit nullhit = new RaycastHit();

                //create the hitprefab effect
                SpawnHit(nullhit.collider, nullhit.point, Quaternion.FromToRotation(Vector3.forward, nullhit.normal), attackForce);

                _wasShoot = true;
            }
        }

        protected override void SpawnHit(Collider col, Vector3 position, Quaternion rotation, float hitForce = 1)
        {

            foreach (RaycastHit hit in _MissedShoots)
            {
                float distance = Vector3.Distance(hit.point, GameSettings.Instance.player.transform.position);

                // Impact effects are skipped for hits 100 or more units from the player.
                if (distance < 100)
                {
                    bool losedFrameRate = (Time.deltaTime > 15.0f / 1000.0f);
                    // Beyond 8 units, or when a frame takes over 15 ms, the lighter _hitPrefabOpty
                    // is used; a hit 5 units away at 12 ms gets _hitPrefab.
                    GameObject hitPrefabCurr = (distance > 8 || losedFrameRate) ? _hitPrefabOpty : _hitPrefab;

                    Instantiate(hitPrefabCurr, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));

                }
            }

            foreach (EnemyTarget enemy in _Enemies)
            {
                foreach (Vector3 point in enemy.hitPoints)
                {
                    // The blood rotation is derived from the hit point's world position, not from
                    // a surface normal.
                    Instantiate(_AlienBlood, point, Quaternion.FromToRotation(Vector3.forward, point.normalized));
                }
            }


            // Damage is applied after all effects have spawned, once per enemy with the summed
            // amount.
            foreach (EnemyTarget enemy in _Enemies)
            {
                DamageTarget(enemy.enemy, enemy.damage);
            }
        }

        private GameObject FindEnemyRoot(GameObject child)
        {
            if (child)
            {

                // GetComponentInParent also checks the object itself, so a collider on the enemy
                // root counts as well.
                EnemyController parentEnemy = child.GetComponentInParent<EnemyController>();
                if (parentEnemy != null)
                {
                    return parentEnemy.gameObject;
                }
            }
     
            return null;
        }
}

    /// <summary>
    /// Holds the totals for one enemy root: damage starts at zero and grows with each AddDamage,
    /// and hitPoints records every pellet impact on that enemy.
    /// </summary>
    internal class EnemyTarget
    {
        public GameObject enemy;
        public float damage;
        public List<Vector3> hitPoints;

        public EnemyTarget(GameObject _enemy)
        {
            enemy = _enemy;
            hitPoints = new List<Vector3>();
        }

        public void AddDamage(float d)
        {
            damage += d;
        }

        public void AddHitPoint(Vector3 point)
        {
            hitPoints.Add(point);
        }
    }
}
