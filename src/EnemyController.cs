using System.Collections;
using AlviLix.BasicApi;
using UnityEngine;

/// <summary>
/// Base of the enemies. From Start, or from StartMoving, it walks the waypoints of its path at its speed times globalSpeedMultiplier,
/// then runs at the player; within DistanceToAttack it attacks and kills the player. It takes damage until its
/// health is gone; then it adds the kill, points and cash to the player's stats, plays its death, fades and is
/// destroyed.
/// </summary>
public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// Shared by every enemy; the slow and fast motion effects move it away from its start value and back.
    /// </summary>
    public static float globalSpeedMultiplier = 1f;

    public float Health = 100f;
    public float StartSpeed = 2f;
    public float DistanceToAttack = 2f;
    public float DistanceToChangeDirection = 0.5f;
    public int PointsForKill = 100;
    public int CashForKill = 20;
    public float FadeDuration = 2f;

    protected bool m_IsDead;
    protected AnimatorUpdater m_Anim;
    protected bool _isGetHit;
    protected float CurrentSpeed;
    /// <summary>
    /// Climbs to 1 in a second, so an enemy that was stopped (speed and modifier set to 0) starts again smoothly.
    /// </summary>
    protected float _CurrentSpeedModifier;
    protected Transform[] _WaypointTransform;
    protected Transform _StartPosition;
    protected float _LenghtToNextWaypoint;
    protected Quaternion _WaypointRotation;

    private Renderer[] _Renderers;
    private Shader[] _StartShaders;

    public bool IsDead
    {
        get { return m_IsDead; }
    }

    /// <summary>
    /// Fetched once; a destroyed enemy still answers with the updater that it had.
    /// </summary>
    public AnimatorUpdater AnimatorUpdater
    {
        get
        {
            if (ReferenceEquals(m_Anim, null))
            {
                m_Anim = GetComponent<AnimatorUpdater>();
            }
            return m_Anim;
        }
    }

    protected virtual void Start()
    {
        CurrentSpeed = StartSpeed;
        _StartPosition = transform;
        m_Anim = AnimatorUpdater;
        if (_WaypointTransform != null)
        {
            StartMoving();
        }
    }

    protected virtual void Update()
    {
        _CurrentSpeedModifier = Mathf.MoveTowards(_CurrentSpeedModifier, 1f, Time.deltaTime);
    }

    /// <summary>
    /// Takes a random walking path of the given paths; with none the enemy keeps to its place.
    /// </summary>
    public void InitPath(PathsController paths)
    {
        _StartPosition = transform;
        _WaypointTransform = paths != null ? paths.ReadRandomWalkingPath() : null;
    }

    public virtual void StartMoving()
    {
        StartCoroutine(MovingOnPaths(_WaypointTransform));
    }

    /// <summary>
    /// Walks from waypoint 1 (0 is the path's root) to the last, then at the player, and kills the player within
    /// DistanceToAttack.
    /// </summary>
    protected virtual IEnumerator MovingOnPaths(Transform[] waypointsTransform)
    {
        int indexOfWaypoint = 1;
        while (waypointsTransform != null && !m_IsDead)
        {
            Vector3 playerPosition = Singleton<GameSettings>.Instance.player.transform.position;
            Vector3 target = indexOfWaypoint < waypointsTransform.Length
                ? waypointsTransform[indexOfWaypoint].position
                : new Vector3(playerPosition.x, transform.position.y, playerPosition.z);

            _LenghtToNextWaypoint = Vector3.Distance(_StartPosition.position, target);
            if (_LenghtToNextWaypoint > 0f)
            {
                _WaypointRotation = Quaternion.LookRotation(target - transform.position, Vector3.up);
                transform.Translate((target - transform.position).normalized * Time.deltaTime * CurrentSpeed * _CurrentSpeedModifier * globalSpeedMultiplier, Space.World);
                transform.rotation = Quaternion.Slerp(transform.rotation, _WaypointRotation, Time.deltaTime * 2.0f);
            }
            if (_LenghtToNextWaypoint <= DistanceToChangeDirection && indexOfWaypoint < waypointsTransform.Length)
            {
                indexOfWaypoint++;
            }

            if (DistanceToAttack >= Vector3.Distance(transform.position, playerPosition))
            {
                Attack();
                Singleton<GameSettings>.Instance.Player.KillPlayer();
            }
            yield return null;
        }
    }

    /// <summary>
    /// Stops and plays the attack.
    /// </summary>
    public void Attack()
    {
        CurrentSpeed = 0f;
        if (AnimatorUpdater)
        {
            m_Anim.PlayAttack();
        }
    }

    public void ApplyDamage(float damage)
    {
        if (m_IsDead)
        {
            return;
        }
        _isGetHit = true;
        Health -= damage;
        if (Health <= 0f)
        {
            Kill();
            StartCoroutine(COR_FadeAndDestroyObject());
        }
    }

    protected virtual void Kill()
    {
        m_IsDead = true;
        if (AnimatorUpdater)
        {
            m_Anim.PlayDie();
        }
        PlayerStats stats = Singleton<GameSettings>.Instance.PlayerStats;
        stats.KilledEnemies++;
        stats.Points += PointsForKill;
        stats.AddCash(CashForKill);
    }

    /// <summary>
    /// Lets the death play for a second, fades the renderers out over FadeDuration and destroys the enemy.
    /// </summary>
    protected virtual IEnumerator COR_FadeAndDestroyObject()
    {
        yield return new WaitForSeconds(1f);
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (float time = 0f; time < FadeDuration; time += Time.deltaTime)
        {
            foreach (Renderer r in renderers)
            {
                if (r != null && r.material.HasProperty("_Color"))
                {
                    Color color = r.material.color;
                    color.a = 1f - time / FadeDuration;
                    r.material.color = color;
                }
            }
            yield return null;
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Draws the enemy with another shader until ResetShader; the first swap keeps the shaders to go back to.
    /// </summary>
    public void SwapShader(Shader shader)
    {
        if (_Renderers == null)
        {
            _Renderers = GetComponentsInChildren<Renderer>();
            _StartShaders = new Shader[_Renderers.Length];
            for (int i = 0; i < _Renderers.Length; i++)
            {
                _StartShaders[i] = _Renderers[i].material.shader;
            }
        }
        foreach (Renderer r in _Renderers)
        {
            if (r != null)
            {
                r.material.shader = shader;
            }
        }
    }

    public void ResetShader()
    {
        if (_Renderers == null)
        {
            return;
        }
        for (int i = 0; i < _Renderers.Length; i++)
        {
            if (_Renderers[i] != null)
            {
                _Renderers[i].material.shader = _StartShaders[i];
            }
        }
    }
}
