/*
 * Enemy that stands still until it is hit or a random attack-phase delay runs out. It then runs at
 * the player, roars once, and kills the player on reaching attack distance. Its deaths also add to
 * the pink kill counter.
 */
using UnityEngine;

public class EnemyControllerEatingPink : EnemyController
{
	public GameObject PlayerWaypoint;
	public Vector2 TimeToRun;
	public GameObject RoarSound;
	public AudioSource EatingSound;


	bool _isLookingAtPlayer = false;
	bool _isSpeedSet = false;
	float _Timer;
	float _TimeToRun;
	bool _isRoaring;

	protected override void Start()
	{
		base.Start();
		// Zero speed keeps it idle until SetSpeed applies StartSpeed when the charge begins.
		CurrentSpeed = 0;
		if(PlayerWaypoint == null)
		{
			Debug.LogError("Waipoint is not set!");
		}
	}

	void Awake()
	{
		// The delay is drawn once between TimeToRun.x and TimeToRun.y. For example, (3, 6) makes
		// it charge after 3 to 6 seconds of attack-phase time.
		_TimeToRun = Random.Range(TimeToRun.x, TimeToRun.y);
		m_Anim = GetComponent<AnimatorUpdater>();
		if(m_Anim){
			m_Anim.SetAnimatorSpeed(Random.Range(0.95f,1.1f));
			}
	}

	void Update()
	{
		if(Singleton<GameController>.Instance.IsAttackPhase)
		{
		Timer();
		}

		// Once the timer passes the delay, this branch runs every frame, because _Timer only
		// grows. A hit-triggered charge clears _isGetHit only when the enemy reaches the player.
		if (_isGetHit || _Timer >= _TimeToRun)
		{
			if (!m_IsDead)
			{
				m_Anim.PlayRun();
				EatingSound.Stop();
				SetSpeed();
				if (!_isRoaring)
				{
					GameObject.Instantiate(RoarSound, transform.position, transform.rotation);
					_isRoaring = true;
				}
				Vector3 playerPosition  = Singleton<GameSettings>.Instance.player.transform.position;
				// Zeroing y aims the movement at the point on y = 0 below the player.
				playerPosition.y = 0;
				transform.Translate((playerPosition - transform.position).normalized * Time.deltaTime * CurrentSpeed, Space.World);
				// Facing eases toward the waypoint's rotation. After LookAt is called, it snaps to
				// face the waypoint every frame.
				transform.rotation = Quaternion.Slerp(transform.rotation, PlayerWaypoint.transform.rotation, Time.deltaTime * 2.0f);
				if (_isLookingAtPlayer)
				{
					transform.LookAt(PlayerWaypoint.transform);
				}

				var dist = Vector3.Distance(transform.position, Singleton<GameSettings>.Instance.player.transform.position);
				// The attack check uses the player's full 3D position, unlike the flattened
				// movement target.
				if (DistanceToAttack >= dist)
				{
				CurrentSpeed = 0;
				Attack();
				Singleton<GameSettings>.Instance.Player.KillPlayer();
				_isGetHit = false;

				}
			}
		}

	}

	public void LookAt()
	{
		_isLookingAtPlayer = true;
	}

	public void SetSpeed()
	{
		if (!_isSpeedSet)
		{
			CurrentSpeed = StartSpeed;
			_isSpeedSet = true;
		}
	}

	void Timer()
	{

		_Timer += Time.deltaTime;

	}

	protected override void Kill()
	{
		base.Kill();
		// Adds to the counter shared with EnemyControllerPink, which unlocks the achievement at
		// 50.
		EnemyControllerPink.KilledQuantity++;
	}

}
