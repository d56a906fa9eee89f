/*
 * Explosive barrel that explodes on the first damage it receives. It plays a sound and spawns
 * flame and smoke, deals fixed damage to each spawned enemy within RangeOfDamage, and destroys
 * itself 0.1 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplosiveBarrelController : MonoBehaviour
{
	public GameObject FlameParticle;
	public GameObject SmokeParticle;
	public GameObject ExplosionSound;

	bool _canExplode;
	EnemySpawnSystem _EnemySpawnSystem;
	public float RangeOfDamage = 5;
	public int Damage = 70;

	void Awake()
	{
		_canExplode = true;
	}

	public void ApplyDamage(object info)
	{
		if (_canExplode)
		{
			_EnemySpawnSystem = Singleton<GameSettings>.Instance.EnemySystem;
			StartCoroutine(VisualExplosion());
			AreaDamage();
			// Clearing the flag stops further damage calls from exploding again during the 0.1 s
			// before destruction.
			_canExplode = false;
		}
	}

	IEnumerator VisualExplosion()
	{


		Singleton<AudioManager>.Instance.Play(ExplosionSound, this.transform.position, 1.0f);
		GameObject.Instantiate(FlameParticle, transform.position, transform.rotation);
		GameObject.Instantiate(SmokeParticle, transform.position, transform.rotation);


		yield return new WaitForSeconds(0.1f);
		Destroy(gameObject);
	}

	void AreaDamage()
	{
		float distToEnemy;
		foreach (var item in _EnemySpawnSystem.Enemies)
		{
			// Skips list entries that are null, which in Unity includes destroyed enemies.
			if (item != null)
			{
				distToEnemy = Vector3.Distance(item.transform.position, this.gameObject.transform.position);
				// The range is inclusive: with the defaults, an enemy exactly 5 units away takes
				// 70 damage.
				if (distToEnemy <= RangeOfDamage)
				{
					item.ApplyDamage(Damage);
				}
			}
		}
	}

}
