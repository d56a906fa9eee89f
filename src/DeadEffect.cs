/*
 * Plays the player's death sequence once per death. Start subscribes to the player's kill and wake
 * events. A kill starts a timed chain: the dying sound and blood particles, then a screen fade,
 * then removal of every enemy and the stats panel. The _wasKilled flag blocks repeat kills until
 * the wake event calls Reset, and OnDestroy removes both handlers.
 */
using UnityEngine;
using System.Collections;

public class DeadEffect : MonoBehaviour {

	public ParticleSystem bloodParticle;
	public AudioSource dyingSound;
	FadeManager _fadeOut;
	bool _wasKilled = true;
	void Start()
	{
	_fadeOut = GetComponentInChildren<FadeManager>();
	_wasKilled = false;

	if(Singleton<GameSettings>.Instance.Player){
		Singleton<GameSettings>.Instance.Player.OnKill += DoDeathEffect;
		Singleton<GameSettings>.Instance.Player.OnWake += Reset;
		}

	}

	public void Reset()
	{
		 _wasKilled = false	;

	}

	public void DoDeathEffect()
	{
	// Only the first kill after Start or Reset starts the sequence. The flag is set on every call,
	// so later kills are ignored until Reset.
	if(!_wasKilled)
		{
		StartCoroutine(COR_DeadEffect());
		}
	_wasKilled = true;

	}

	IEnumerator COR_BloodEffect(){
		bloodParticle.Play();
		yield return new WaitForSeconds(0.4f);
		bloodParticle.Stop();
		}

	/// <summary>
	/// Timeline from the kill: sound and blood at 1 s, blood stops at 1.4 s, fade at 1.5 s, stats
	/// panel at 4 s (the 1 s here plus the 3 s inside COR_OpenStatsPanel).
	/// </summary>
	IEnumerator COR_DeadEffect(){
		yield return new WaitForSeconds(1.0f);
		dyingSound.Play();
		StartCoroutine(COR_BloodEffect());
		StartCoroutine(COR_OpenStatsPanel());
		yield return new WaitForSeconds(0.5f);
		_fadeOut.DoFade(0.01f, false); 

		}

	IEnumerator COR_OpenStatsPanel(){
		yield return new WaitForSeconds(3f);

		// Enemies are removed in two passes before the panel opens: first those listed by the
		// spawn system, then any EnemyController objects still in the scene.
		var spawnSystem = GameObject.FindObjectOfType<EnemySpawnSystem>();
		if(spawnSystem){
			if(spawnSystem.Enemies != null)
			{
			spawnSystem.Enemies.ForEach(x=>{ Destroy(x); });
			}
			else
			{
			Debug.LogWarning("Enemies list is null");
			}
		}else {
		Debug.Log("Spawn system not found");
		}


		EnemyController[] enemies = EnemyController.FindObjectsOfType<EnemyController>();
		foreach (var item in enemies) {
		Destroy(item.gameObject);
		}

		 var enemiesSystem=  Singleton<GameSettings>.Instance.EnemySystem;

		 Singleton<GameController>.Instance.ShowStats(enemiesSystem.CurrentPhaseIndex, enemiesSystem.PhaseQuantity, false);
		}


	void OnDestroy()
	{
	if(Singleton<GameSettings>.Instance){
		if(Singleton<GameSettings>.Instance.Player){
			Singleton<GameSettings>.Instance.Player.OnKill -= DoDeathEffect;
			Singleton<GameSettings>.Instance.Player.OnWake -= Reset;
			}
		}
		
	}


	}
