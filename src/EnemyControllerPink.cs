/*
 * Pink enemy that may break into a run after a random number of hits. A static kill count is
 * shared by all instances and unlocks an achievement when it reaches 50.
 */
using UnityEngine;

public class EnemyControllerPink : EnemyController {

	public bool IsRunningEnabled;
	public float SpeedIncreas = 1;

	private static int _KilledQuantity = 0;
	public static int KilledQuantity
	{
		set{
			_KilledQuantity = value;
			// The unlock fires only on the assignment that lands exactly on 50.
			if(KilledQuantity == 50)
				Singleton<GameAchievements>.Instance.Unlock("i_hate_pink_color");
			}
		get{
			return _KilledQuantity;
			}
	}
	bool _IsSlowMotionActive;
	bool _IsRunning;


	int _ShotReciveToRun;
	int _ShotGet;


	protected override void Update()
	{
		base.Update();
		if(_isGetHit)
			{
			_ShotGet ++;
			// The run starts when the hit count equals _ShotReciveToRun. That value is 1 or 2,
			// because the integer Random.Range excludes its upper bound. It also requires that
			// slow motion was not running at Awake.
			if(!_IsRunning && IsRunningEnabled && _ShotReciveToRun == _ShotGet && _IsSlowMotionActive == false)
				{
				m_Anim.PlayRun();
				m_Anim.SetAnimatorSpeed(1.2f);
				CurrentSpeed += SpeedIncreas;
				_IsRunning = true;
				}

			_isGetHit = false;
			}
	}

	void Awake()
	{
	_ShotReciveToRun = Random.Range(1,3);
	_IsSlowMotionActive = Singleton<GameSettings>.Instance.player.GetComponent<SlowFastMotionEffect>().IsEffectRunning;
	}

	protected override void Kill()
	{
		base.Kill();
		KilledQuantity ++;
	}
}
