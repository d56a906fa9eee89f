using UnityEngine;

/// <summary>
/// Runs the round of a level: first the level's cutscene when GameController.ShowCutscene is set, then the store
/// (InStore) until its start button starts the attack (AttakPhase) and the spawn system's phases; after the last
/// phase it saves the next level and shows the stats (RoundEnd).
/// </summary>
public class RoundController : MonoBehaviour
{
    public enum RoundState
    {
        InStore,
        AttakPhase,
        RoundEnd
    }

    /// <summary>
    /// The level's spawn system.
    /// </summary>
    public EnemySpawnSystem SpawnSystem;

    private bool _IsPhaseRunning;

    public RoundState RoundPhase { get; private set; }

    private void Awake()
    {
        Singleton<GameSettings>.Instance.CurrentRoundController = this;
        RoundPhase = RoundState.InStore;
    }

    private void Start()
    {
        SpawnSystem.OnPhaseStart += OnPhaseStart;
        SpawnSystem.RoundEnd += OnRoundEnd;

        GameController gameController = Singleton<GameController>.Instance;
        if (gameController.ShowCutscene)
        {
            CutsceneController cutscene = FindObjectOfType<CutsceneController>();
            if (cutscene != null)
            {
                cutscene.StartCutscene(gameController.OnCutsceneFinish);
            }
            else
            {
                gameController.OnCutsceneFinish();
            }
        }
    }

    /// <summary>
    /// The store's start button: closes the store, and in the store phase starts the attack.
    /// </summary>
    public void StartAttack()
    {
        Singleton<GameSettings>.Instance.WeaponStore.DisableStore();
        if (RoundPhase == RoundState.InStore)
        {
            RoundPhase = RoundState.AttakPhase;
            SpawnSystem.StartSpawning();
        }
    }

    private void OnPhaseStart(int phaseIndex)
    {
        // A phase that starts while another ran follows a finished phase.
        if (_IsPhaseRunning)
        {
            Singleton<GameController>.Instance.PlayEndPhaseSound();
        }
        _IsPhaseRunning = true;
    }

    private void OnRoundEnd()
    {
        RoundPhase = RoundState.RoundEnd;
        GameController gameController = Singleton<GameController>.Instance;
        gameController.PlayEndLevelSound();
        gameController.UpdateSave(true);
        gameController.ShowStats(SpawnSystem.CurrentPhaseIndex, SpawnSystem.PhaseQuantity, true);
    }

    private void OnDestroy()
    {
        if (Singleton<GameSettings>.Instance != null && Singleton<GameSettings>.Instance.CurrentRoundController == this)
        {
            Singleton<GameSettings>.Instance.CurrentRoundController = null;
        }
    }
}
