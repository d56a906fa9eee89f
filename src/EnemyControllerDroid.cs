/*
 * Droid enemy that falls under physics when it dies. The first Kill adds a gravity Rigidbody,
 * turns off root motion and the body-part component. Every Kill then plays sparks and the die
 * animation and counts the kill in the player stats.
 */
using UnityEngine;
using System.Collections;

public class EnemyControllerDroid : EnemyController {

	public ParticleSystem SparkParticle;

	Animator _Animator;
	EnemyBodyPart _EnemyBodyPart;

	
	protected override void Start(){
		base.Start();
		_Animator = GetComponent<Animator>();
		_EnemyBodyPart = GetComponentInChildren<EnemyBodyPart>();

		}	

	protected override void Kill()
	{
	// The guard stops repeated Kill calls from adding more Rigidbodies. Sparks, animation and the
	// kill count still run on every call.
	if(!m_IsDead)
		{
		var rigid = this.gameObject.AddComponent<Rigidbody>();
		rigid.useGravity = true;
		_Animator.applyRootMotion = false;
		_EnemyBodyPart.enabled = false;
		}
	m_IsDead = true;
	SparkParticle.Play();
	if(m_Anim)
		this.m_Anim.PlayDie();

	if(Singleton<GameSettings>.Instance.PlayerStats)
		Singleton<GameSettings>.Instance.PlayerStats.KilledEnemies++;
	}

	protected override IEnumerator COR_FadeAndDestroyObject()
	{
	return base.COR_FadeAndDestroyObject();
	} 
	IEnumerator COR_DelayedDestroy(float time)
	{
	yield return new WaitForSeconds(time);
	Destroy(this.gameObject);
	}

}
