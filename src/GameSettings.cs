/*
 * Holds shared scene references: Awake finds the GameObject tagged Player and the main camera, and
 * most properties then fetch a component from that player on first read and cache it. EnemySystem,
 * CurrentRoundController and WeaponStore are assigned from outside instead, and PathController
 * searches under EnemySystem, so it needs that assigned first. Each cached getter dereferences
 * player, so reading one while player is null throws; GameController tests player before using
 * FadeManager.
 */
using UnityEngine;

public class GameSettings : Singleton<GameSettings>
{
	[HideInInspector]
	public GameObject player;
	[HideInInspector]
	public GameObject mainCamera;
	[HideInInspector]
	public GameObject crosshair;
	[HideInInspector]
	public Vector3 spawnPosition;


	private WeaponController _WeaponController;

	private AlviLix.BasicApi.PlayerStats _PlayerStats;

	/// <summary>
	/// The null check uses Unity's overloaded ==, so GetComponent runs again on the next read if
	/// the cached component was destroyed.
	/// </summary>
	public AlviLix.BasicApi.PlayerStats PlayerStats
	{
		get
		{
			if (_PlayerStats == null)
			{
				_PlayerStats = player.GetComponent<AlviLix.BasicApi.PlayerStats>();
			}
			return _PlayerStats;
		}
	}

	private WeaponStore _weaponStore;

	public WeaponStore WeaponStore
	{
		get
		{
			return _weaponStore;
		}

		set
		{
			_weaponStore = value;
		}
	}

	private FadeManager _fadeManager;
	private EnemySpawnSystem _enemySystem;
	private RoundController _CurrentRoundController;
	private DeadEffect _deadEffect;
	private ExtraPackController _extraPackController;
	private GrenadeController _GrenadeController;
	private Player _player;
    private PathsController _PathController;
    private SubtitlesController _SubtitlesController;
	private SlowFastMotionEffect _SlowFastEffect;
	private HUD _HUD;
    private ExtraItemController _ExtraItems;
    private MenuPopUp _MenuPopUp;
    private TooltipController _TooltipController;
	private LoadingIcon _LoadingIcon;

	/// <summary>
	/// Camera.main needs an enabled camera tagged MainCamera; without one it is null and this line
	/// throws.
	/// </summary>
	void Awake()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		mainCamera = Camera.main.gameObject;
	}

	public WeaponController WeaponController
	{
		get
		{
			if (_WeaponController == null)
			{
				_WeaponController = player.GetComponent<WeaponController>();
			}
			return _WeaponController;
		}
	}


	public EnemySpawnSystem EnemySystem
	{
		get
		{
			return _enemySystem;
		}

		set
		{
			_enemySystem = value;
		}
	}

	/// <summary>
	/// Assigned from outside; GameController treats null as no round running, reporting a GUI
	/// active and no attack phase.
	/// </summary>
	public RoundController CurrentRoundController
	{
		get
		{
			return _CurrentRoundController;
		}

		set
		{
			_CurrentRoundController = value;
		}
	}


	/// <summary>
	/// Searches the player's children as well as the player, unlike the GetComponent getters.
	/// </summary>
	public FadeManager FadeManager
	{
		get
		{
			if (_fadeManager == null)
			{
				_fadeManager = player.GetComponentInChildren<FadeManager>();
			}
			return _fadeManager;
		}
	}

	public DeadEffect DeadEffect
	{
		get
		{
			if (_deadEffect == null)
			{
				_deadEffect = player.GetComponent<DeadEffect>();
			}
			return _deadEffect;
		}
	}

	public ExtraPackController ExtraPackController
	{
		get
		{
			if (_extraPackController == null)
			{
				_extraPackController = player.GetComponent<ExtraPackController>();
			}
			return _extraPackController;
		}
	}

	public GrenadeController GrenadeController
	{
		get
		{
			if (_GrenadeController == null)
			{
				_GrenadeController = player.GetComponent<GrenadeController>();
			}
			return _GrenadeController;
		}
	}

	public Player Player
	{
		get
		{
			if (_player == null)
			{
				_player = player.GetComponent<Player>();
			}
			return _player;
		}
	}

	public PathsController PathController
    {
		get
		{
			if (_PathController == null)
			{
				_PathController = EnemySystem.GetComponentInChildren<PathsController>();
			}
			return _PathController;
		}
	}

	public SubtitlesController SubtitlesController
    {
		get
		{
			if (_SubtitlesController == null)
			{
				_SubtitlesController = player.GetComponent<SubtitlesController>();
			}
			return _SubtitlesController;
		}
	}

	public SlowFastMotionEffect SlowFastEffect
    {
		get
		{
			if (_SlowFastEffect == null)
			{
				_SlowFastEffect = player.GetComponent<SlowFastMotionEffect>();
			}

			return _SlowFastEffect;
		}
	}

	/// <summary>
	/// The true argument includes inactive children, so HUD, MenuPopUp and LoadingIcon are found
	/// while their objects are hidden.
	/// </summary>
	public HUD HUD
	{
		get
		{
			if (_HUD == null)
			{
				_HUD = player.GetComponentInChildren<HUD>(true);
			}
			return _HUD;
		}
	}

    public MenuPopUp MenuPopUp
    {
        get
        {
            if (_MenuPopUp == null)
            {
                _MenuPopUp = player.GetComponentInChildren<MenuPopUp>(true);
            }

            return _MenuPopUp;
        }
    }

    public ExtraItemController ExtraItems
    {
        get
        {
            if (_ExtraItems == null)
            {
                _ExtraItems = player.GetComponent<ExtraItemController>();
            }

            return _ExtraItems;
        }
    }

    public TooltipController TooltipController
    {
        get
        {
            if (_TooltipController == null)
            {
                _TooltipController = player.GetComponent<TooltipController>();
            }

            return _TooltipController;
        }
    }

	public LoadingIcon LoadingIcon
	{
		get
		{
			if (_LoadingIcon == null)
			{
				_LoadingIcon = player.GetComponentInChildren<LoadingIcon>(true);
			}

			return _LoadingIcon;
		}
	}






}
