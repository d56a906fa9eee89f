/*
 * Builds, from code, the objects the levels use: weapon and enemy templates and barrels placed in
 * a scene. Each builder hands Kit.Prefab a name and a lambda that fills in the GameObject it is
 * given. Weapon nests a round template, built by Round, inside every weapon it makes. The three
 * enemy builders all go through Enemy<T>, which adds the tag, renderer, body box, animator,
 * controller and head collider, and then set only what is particular to each enemy. Barrel is the
 * exception: it returns a live object under the given parent, and only its flame is a template.
 */
using UnityEngine;
using UltraReal.WeaponSystem;

namespace Host.Scenes
{
    /// <summary>
    /// The templates that the levels spawn: weapons with their rounds, enemies, and the barrel's effects.
    /// </summary>
    internal static class Prefabs
    {
        /// <summary>
        /// Every effect template shares the second argument 0.5f, so changing it here changes
        /// bullet hits, alien blood and barrel smoke together.
        /// </summary>
        private static GameObject Effect(string name)
        {
            return Kit.EffectPrefab(name, 0.5f);
        }

        /// <summary>
        /// Copies the arguments onto a Weapon component and builds a round template named after the
        /// weapon. For example, "Pistol" gives a round template "PistolRound" whose sound source is
        /// named "PistolRoundShot".
        /// </summary>
        public static GameObject Weapon(string name, global::Weapon.WeaponType type, bool isShotgun, int price, float attackForce, float accuracy,
            int magazineSize, float fireRate)
        {
            return Kit.Prefab(name, go =>
            {
                Kit.Model(go);
                global::Weapon weapon = go.AddComponent<global::Weapon>();
                weapon.weaponType = type;
                weapon.IsShotgun = isShotgun;
                weapon.price = price;
                weapon.attackForce = attackForce;
                weapon.accuracy = accuracy;
                weapon.magazineSize = magazineSize;
                weapon.fireRate = fireRate;
                // The muzzle is a child object 0.05 up and 0.3 forward of the weapon's origin, so
                // it moves with the weapon.
                weapon.muzzle = Kit.Obj("Muzzle", go.transform, 0f, 0.05f, 0.3f).transform;
                // Each weapon builds its own round template, even when two weapons fire the same
                // kind of round.
                weapon.ammoPrefab = Round(name + "Round", isShotgun);
            });
        }

        private static GameObject Round(string name, bool isShotgun)
        {
            return Kit.Prefab(name, go =>
            {
                // ShotgunShooting goes into a BasicAmmoRayCast variable, so it must derive from
                // it. The cast below relies on the same isShotgun test.
                BasicAmmoRayCast round = isShotgun ? go.AddComponent<ShotgunShooting>() : go.AddComponent<BasicAmmoRayCast>();
                round._hitPrefab = Effect("BulletHit");
                round._hitPrefabOpty = Effect("BulletHitLight");
                round._AlienBlood = Effect("AlienBlood");
                if (isShotgun)
                {
                    ((ShotgunShooting)round).ShotQuantity = 8;
                }
                Kit.Source(go, name + "Shot", 0.3f, true);
            });
        }

        /// <summary>
        /// An enemy's body: tagged Enemy, with its animator in startState, a body collider and a head part.
        /// </summary>
        public static T Enemy<T>(GameObject go, string startState, float height, float health, float speed, bool skinned = false) where T : EnemyController
        {
            go.tag = "Enemy";
            if (skinned)
            {
                go.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Kit.Material(go.name);
            }
            else
            {
                Kit.Model(go);
            }
            // The box is raised by half its height, so it runs from the object's origin up to
            // height. For Pink, height 1.6 gives center 0.8 and a box spanning 0 to 1.6.
            BoxCollider body = Kit.Box(go, 0.8f, height, 0.6f);
            body.center = new Vector3(0f, height / 2f, 0f);
            // The Animator is added and started in startState before the controller is added.
            go.AddComponent<Animator>().Play(startState);
            go.AddComponent<AnimatorUpdater>();
            T enemy = go.AddComponent<T>();
            enemy.Health = health;
            enemy.StartSpeed = speed;
            // The head sits 0.25 above the body's top, with the same 0.25 as its radius. For Pink
            // it is centred at 1.85 and spans 1.6 to 2.1, so it touches the body box without
            // overlapping it.
            HeadPart(go, height + 0.25f, 0.25f);
            return enemy;
        }

        /// <summary>
        /// The head of an enemy's body: a hit collider whose shots count as headshots.
        /// </summary>
        public static void HeadPart(GameObject enemy, float height, float radius)
        {
            GameObject head = Kit.Obj("HeadPart", enemy.transform, 0f, height, 0f);
            head.tag = "Enemy";
            head.AddComponent<SphereCollider>().radius = radius;
            head.AddComponent<EnemyBodyPart>().isHead = true;
        }

        public static GameObject Pink()
        {
            return Kit.Prefab("Pink", go =>
            {
                EnemyControllerPink pink = Enemy<EnemyControllerPink>(go, "Walk", 1.6f, 30f, 2f);
                pink.IsRunningEnabled = true;
                pink.CashForKill = 30;
                // Moved by its script, it still meets the trigger volumes that it walks through.
                go.AddComponent<Rigidbody>().isKinematic = true;
            });
        }

        public static GameObject GreyAlien()
        {
            return Kit.Prefab("GreyAlien", go =>
            {
                Enemy<EnemyControllerGreyAlien>(go, "Run", 1.5f, 40f, 2.5f, true);
                // Enemy<T> added the Animator, so it has to be fetched before the two Run events
                // can go on it.
                Animator animator = go.GetComponent<Animator>();
                animator.AddEvent("Run", 1f, "COR_FadeOut", 0.5f);
                animator.AddEvent("Run", 3f, "Appear");
            });
        }

        public static GameObject Droid()
        {
            return Kit.Prefab("Droid", go =>
            {
                EnemyControllerDroid droid = Enemy<EnemyControllerDroid>(go, "Walk", 0.6f, 20f, 3f);
                droid.SparkParticle = Kit.Obj("Sparks", go.transform).AddComponent<ParticleSystem>();
                // With both switches off, the sparks stay still until something plays them, and
                // then play once.
                droid.SparkParticle.playOnAwake = false;
                droid.SparkParticle.loop = false;
            });
        }

        public static GameObject Barrel(Transform parent, float x, float z)
        {
            // This object is placed in the scene at (x, 0, z) under parent, not built as a
            // template.
            GameObject barrel = Kit.Obj("Barrel", parent, x, 0f, z);
            Kit.Model(barrel);
            // A 0.8 by 1.2 by 0.8 box centred at 0.6 stands on the barrel's base and reaches up to
            // 1.2.
            Kit.Box(barrel, 0.8f, 1.2f, 0.8f).center = new Vector3(0f, 0.6f, 0f);
            ExplosiveBarrelController controller = barrel.AddComponent<ExplosiveBarrelController>();
            // A fresh BarrelFlame template is built for every barrel. It damages through
            // DamageFromParticle and is destroyed 1.5f after it is spawned.
            controller.FlameParticle = Kit.Prefab("BarrelFlame", go =>
            {
                ParticleSystem flame = go.AddComponent<ParticleSystem>();
                flame.loop = false;
                flame.reach = 5f;
                go.AddComponent<DamageFromParticle>();
                go.AddComponent<TimedDestroy>().destroyDelay = 1.5f;
            });
            controller.SmokeParticle = Effect("BarrelSmoke");
            controller.ExplosionSound = Kit.SoundPrefab("BarrelExplosionSound", 2f);
            return barrel;
        }
    }
}
