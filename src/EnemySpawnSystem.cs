using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs its Phase children one after another: a phase starts when the one before it is complete, and the round
/// ends after the last. A continued game begins at the phase that it was left in; a killed player ends the run.
/// </summary>
public class EnemySpawnSystem : MonoBehaviour
{
    public event Action<int> OnPhaseStart;
    public event Action RoundEnd;

    private Phase[] _Phases;
    private Phase _CurrentPhase;
    private int _CurrentPhaseIndex;

    public int CurrentPhaseIndex
    {
        get { return _CurrentPhaseIndex; }
    }

    public int PhaseQuantity
    {
        get { return _Phases.Length; }
    }

    /// <summary>
    /// A copy of the running phase's enemies, or null before the first phase starts.
    /// </summary>
    public List<EnemyController> Enemies
    {
        get { return _CurrentPhase != null ? _CurrentPhase.GetEnemies() : null; }
    }

    private void Awake()
    {
        Singleton<GameSettings>.Instance.EnemySystem = this;
        _Phases = GetComponentsInChildren<Phase>();
    }

    public void StartSpawning()
    {
        GameController gameController = Singleton<GameController>.Instance;
        StartCoroutine(COR_RunPhases(gameController.IsContinued ? gameController.CachedPhaseIndex : 0));
    }

    private IEnumerator COR_RunPhases(int firstPhaseIndex)
    {
        for (_CurrentPhaseIndex = firstPhaseIndex; _CurrentPhaseIndex < _Phases.Length; _CurrentPhaseIndex++)
        {
            _CurrentPhase = _Phases[_CurrentPhaseIndex];
            _CurrentPhase.StartPhase();
            if (OnPhaseStart != null)
            {
                OnPhaseStart(_CurrentPhaseIndex);
            }
            while (!_CurrentPhase.IsComplete)
            {
                if (Singleton<GameSettings>.Instance.Player.IsDead)
                {
                    yield break;
                }
                yield return null;
            }
        }
        if (RoundEnd != null)
        {
            RoundEnd();
        }
    }
}
