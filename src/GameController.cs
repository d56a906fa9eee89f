/*
 * Drives level flow: loading a game scene by index, reloading or continuing it, advancing to the
 * next level, and returning to the menu or stats panel, each behind a fade. Loads go through
 * COR_LoadLevel, which sets _isLoadingRunning before its first yield, so load requests made before
 * it finishes are refused. Menu opening is likewise held by _canOpenMenu until COR_OpenGameMenu
 * ends. Registered ILoading objects get OnLoadReset before a load or menu open and OnLoad at
 * fade-in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameController : Singleton<GameController>
{
	public AudioSource loadingLevelSound;
	public AudioSource backgroundSound;
	public AudioSource endPhaseSound;
    public AudioSource endLevelSound;

	public float fadeSpeed = 2f;

    /// <summary>
    /// A null round controller counts as a GUI being active; otherwise the store phase or an open
    /// menu or stats panel does.
    /// </summary>
    public bool IsAnyGUIActive
    {
        get
        {
            RoundController roundController = Singleton<GameSettings>.Instance.CurrentRoundController;
            if (roundController == null)
            {
                return true;
            }
            if (roundController.RoundPhase == RoundController.RoundState.InStore ||
                Singleton<GameMenu>.Instance.IsActive || Singleton<GameMenu>.Instance.IsActiveStatsPanel)
            {
                return true;
            }

            return false;
        }
    }

    public bool IsAttackPhase
    {
        get
        {
            RoundController roundController = Singleton<GameSettings>.Instance.CurrentRoundController;
            if (roundController == null)
            {
                return false;
            }

            return (roundController.RoundPhase == RoundController.RoundState.AttakPhase);

        }
    }

    private bool _Level2Locked = true;
    private bool _Level3Locked = true;

    public GameObject inputInfoPanel;

    public bool Level2Locked
    {
        get
        {
            return _Level2Locked;
        }

        set
        {
            _Level2Locked = value;
        }
    }

    public bool Level3Locked
    {
        get
        {
            return _Level3Locked;
        }

        set
        {
            _Level3Locked = value;
        }
    }

    private bool _ShowCutscene;

	public bool ShowCutscene
	{
		get
		{
			return _ShowCutscene;
		}

		set
		{
			_ShowCutscene = value;
		}
	}

    private bool _UiSelectorDetectedItem;

    public bool UiSelectorDetectedItem
    {
        get
        {
            return _UiSelectorDetectedItem;
        }

        set
        {
            _UiSelectorDetectedItem = value;
        }
    }

    /// <summary>
    /// Set only once COR_LoadLevel has finished a load, so during a load it still holds the
    /// previous level, which reload, continue and next-level all use.
    /// </summary>
    private int _currentLoadedGameSceneIndex;

    private bool _isLoadingRunning = false;

	public bool IsLevelLoadingRunning
	{
		get
		{
			return _isLoadingRunning;
		}
	}

	private LevelStartSet _MenuLevelSettings;

	/// <summary>
	/// Created in Awake; AddToLoadResetObjects drops registrations while it is still null.
	/// </summary>
	private List<ILoading> _ObjectsToLoadingReset;

	private bool _WasFirstAudioDeleted;

	/// <summary>
	/// Cleared by OpenGameMenu and set again at the end of COR_OpenGameMenu, so menu requests
	/// during that fade are ignored.
	/// </summary>
	private bool _canOpenMenu = true;

	private TooltipController _TooltipController;

	private bool _isContinued;

	public bool IsContinued
	{
		get
		{
			return _isContinued;
		}

		set
		{
			_isContinued = value;
		}
	}

	private int _cachedPhaseIndex;

	public int CachedPhaseIndex
	{
		get
		{
			return _cachedPhaseIndex;
		}
	}



	public void PlayFirstLevel()
	{
		LoadLevelWithCutscene(0);
    }

	public void PlaySecondLevel()
	{
		LoadLevelWithCutscene(1);
	}


    public void PlayThirdLevel()
    {
        LoadLevelWithCutscene(2);
    }




    /// <summary>
    /// Levels loaded with a cutscene skip the fade-in at the end of COR_LoadLevel; this call
    /// supplies it once the cutscene ends.
    /// </summary>
    public void OnCutsceneFinish()
	{
		ShowCutscene = false;
		DoFadeIn();
	}
	
	public void ReloadLevel()
	{
		if (!_isLoadingRunning)
		{
			// Cleared here, whereas ReloadLevelFromCurrentPhase sets it before reloading the same
			// index.
			IsContinued = false;
			Singleton<SceneController>.Instance.UnloadLevel(_currentLoadedGameSceneIndex);
			StartCoroutine(COR_LoadLevel(_currentLoadedGameSceneIndex));
		}
		else
		{
			Debug.Log(" Loading level is already running");
		}
	}

    public void ContinueFromLastPhase()
    {
        AdsManager.Instance.ShowRewardedAd(HandleShowResult);
	}

	/// <summary>
	/// Only a finished ad reloads the level; skipped or failed ads change nothing.
	/// </summary>
	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				Singleton<GameMenu>.Instance.DisableCollidersOnButtons();
				ReloadLevelFromCurrentPhase();
				break;
			case ShowResult.Skipped:
				break;
			case ShowResult.Failed:
				break;
		}
	}

    public void ShowInputInfoPanel()
    {
        if (inputInfoPanel != null)
        {
            inputInfoPanel.SetActive(true);
        }
    }

	public void ReloadLevelFromCurrentPhase()
	{
		if (!_isLoadingRunning)
		{
			Singleton<SceneController>.Instance.UnloadLevel(_currentLoadedGameSceneIndex);
			StartCoroutine(COR_LoadLevel(_currentLoadedGameSceneIndex));
			// These are set after StartCoroutine returns at the coroutine's first wait, so they
			// are in place before the new scene finishes loading.
			_isContinued = true;
			_cachedPhaseIndex = Singleton<GameSettings>.Instance.EnemySystem.CurrentPhaseIndex;
		}
		else
		{
			Debug.Log(" Loading level is already running");
		}
	}




	public void LoadNextLevelOrOpenMenu(bool showCutscene = false)
	{
		if (!_isLoadingRunning)
		{
			IsContinued = false;
			_cachedPhaseIndex = 0;
			Singleton<SceneController>.Instance.UnloadLevel(_currentLoadedGameSceneIndex);

			// With GameScenesQuantity 3: from index 0 the next is 1, below 3 and below 2, so a
			// requested cutscene plays; from 1 the next is 2, which fails the second test and
			// loads without one; from 2 the next is 3, out of range, so the stats panel switches
			// to the menu.
			int nextLvlIndex = (_currentLoadedGameSceneIndex + 1);
			if (nextLvlIndex < Singleton<SceneController>.Instance.GameScenesQuantity)
			{
				if (showCutscene && nextLvlIndex < Singleton<SceneController>.Instance.GameScenesQuantity - 1)
		        {
			        LoadLevelWithCutscene(nextLvlIndex);
				}
				else
				{
					LoadLevelWithoutCutscene(nextLvlIndex);
				}
			}
			else
			{
				Singleton<GameMenu>.Instance.SwitchStatsPanelToMenu();
			}
		}
		else
		{
			Debug.Log(" Loading level is already running");
		}
	}

    public void ShowStats(int roundIndex, int roundQuantity, bool isRoundComplete = false)
    {
        Singleton<GameMenu>.Instance.UpdateStatsPanel(roundIndex, roundQuantity, isRoundComplete);
        OpenGameMenu(true);
        Singleton<GameMenu>.Instance.EnableCollidersOnButtons();

        // Completing a round in the scene at index 2, the one PlayThirdLevel loads, unlocks this
        // achievement.
        if (_currentLoadedGameSceneIndex == 2 && isRoundComplete)
        {
            Singleton<GameAchievements>.Instance.Unlock("free_health_care");
        }
    }


    public void OpenGameMenu(bool openStats = false)
	{
		if (_canOpenMenu)
		{
			// Hands UnloadLevelsAndOpenMenu and openStats, with fadeSpeed, to a StartCoroutine
			// overload, while the resets below run immediately.
			DoFadeOut(UnloadLevelsAndOpenMenu, openStats);
			ResetObjects();
			ResetPlayerEffects();
			_canOpenMenu = false;
		}
	}

    public void PlayEndPhaseSound()
    {
        if (!endPhaseSound.isPlaying)
        {
            endPhaseSound.Play();
        }
    }

    public void PlayEndLevelSound()
    {
        if (!endLevelSound.isPlaying)
        {
            endLevelSound.Play();
        }
    }

    private void UnloadLevelsAndOpenMenu(bool openStats)
	{
		UnloadAddedScenes();
		UnloadObjects();
		StartCoroutine(COR_OpenGameMenu(openStats));
	}

	private void UnloadAddedScenes()
	{
		Singleton<SceneController>.Instance.UnloadGameLevels();
	}


	private void LoadLevelWithoutCutscene(int index)
	{
		if (!_isLoadingRunning)
		{
			StartCoroutine(COR_LoadLevel(index));
			ShowCutscene = false;
			_isLoadingRunning = true;
			IsContinued = false;
		}
	}


    public void LoadInputConfiguratorScene()
    {
        PlayerPrefs.SetString("isConfigured", "false");
        SceneManager.LoadScene("Input Configurator");
    }

    private void LoadLevelWithCutscene(int index)
	{
		if (!_isLoadingRunning)
		{
			StartCoroutine(COR_LoadLevel(index));
			// Set after StartCoroutine returns but before the coroutine's end reads it, so the
			// closing fade-in is skipped for this variant.
			ShowCutscene = true;
			_isLoadingRunning = true;
			IsContinued = false;
		}
	}
	
	private void DoFadeOut(Action<bool> callback = null, bool parameter = false)
	{
		// The fade needs the player because FadeManager is found on it; the callback is scheduled
		// either way.
		if (Singleton<GameSettings>.Instance.player)
		{
			Singleton<GameSettings>.Instance.FadeManager.DoFade(0.01f, false);
		}

        if (callback != null)
        {
            this.StartCoroutine(fadeSpeed, callback, parameter);
        }

    }

	private void DoFadeIn()
	{
		if (Singleton<GameSettings>.Instance.player)
		{
			Singleton<GameSettings>.Instance.FadeManager.DoFade(0.01f, true);
		}
		TurnOnFlares();
	}

	private void TurnOnFlares()
	{
		if (_ObjectsToLoadingReset != null)
		{
			// Called at every fade-in, after a level load or a menu opening alike.
			_ObjectsToLoadingReset.ForEach(x => x.OnLoad());
		}
	}


	IEnumerator COR_LoadLevel(int lvlIndex)
    {
        _isLoadingRunning = true;

		DoFadeOut(null, false);

		Singleton<GameMenu>.Instance.DisableOnLevelLoading();

		PlayLoadingMusic();

        ResetObjects();

		yield return new WaitForSeconds(fadeSpeed);

        Singleton<GameMenu>.Instance.DisableMenu();
        Singleton<GameMenu>.Instance.DisableStatsPanel();

        // Raised during the async load while the loading icon shows, then lowered to BelowNormal.
        Application.backgroundLoadingPriority = ThreadPriority.High;
		string newSceneName;
		AsyncOperation async = Singleton<SceneController>.Instance.LoadGameLevel(lvlIndex, out newSceneName);
		Singleton<GameSettings>.Instance.LoadingIcon.EnableLoadingIcon();
		
		while (!async.isDone)
		{
			yield return null;
		}
		
		Singleton<GameSettings>.Instance.LoadingIcon.DisableLoadingIcon();
		Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;

		StopBackgroundMusic();

		yield return null;

		_currentLoadedGameSceneIndex = lvlIndex;
		Debug.Log("Scene: " + newSceneName + " is loaded.");

		yield return null;

		if (!ShowCutscene)
		{
			DoFadeIn();
		}

		// Cleared at the very end, so requests stay refused through the fade, the load and the two
		// frame waits.
		_isLoadingRunning = false;
	}

	IEnumerator COR_OpenGameMenu(bool openStats = false)
    {
        DoFadeOut();

		yield return new WaitForSeconds(fadeSpeed);

		// Returns the player to the spawn pose held in GameSettings before the menu appears.
		if (Singleton<GameSettings>.Instance.player != null)
		{
			Singleton<GameSettings>.Instance.player.transform.position = Singleton<GameSettings>.Instance.spawnPosition;
			Singleton<GameSettings>.Instance.player.transform.rotation = Quaternion.identity;
		}

		if (!openStats)
		{
			Singleton<GameMenu>.Instance.EnableMenu();
			Singleton<GameMenu>.Instance.DisableStatsPanel();
			Debug.Log("menu ON");
		}
		else
		{
			Singleton<GameMenu>.Instance.DisableMenu();
			Singleton<GameMenu>.Instance.EnableStatsPanel();
			Debug.Log("stats panel ON");
		}

		ResetMenuStartLevelSet();

		yield return null;
		DoFadeIn();
		StartBackgroundMusic();
		_canOpenMenu = true;
	}


	private void PlayLoadingMusic()
	{
		if (loadingLevelSound)
		{
			Singleton<AudioManager>.Instance.Play(loadingLevelSound, 2f, 0f);
		}
	}

	private void StopBackgroundMusic()
	{
		if (loadingLevelSound)
		{
			Singleton<AudioManager>.Instance.Stop(backgroundSound, 2f);
		}


		// The FirstAudio object is looked up at most once, on the first completed load, whether or
		// not it is found.
		if (!_WasFirstAudioDeleted)
		{
			GameObject firstAudioGO = GameObject.Find("FirstAudio");
			if (firstAudioGO != null)
			{
				Singleton<AudioManager>.Instance.StopAndDestroyObject(firstAudioGO.GetComponent<AudioSource>(), 2f);
			}
			_WasFirstAudioDeleted = true;
		}
	}

	private void StartBackgroundMusic()
	{
		if (backgroundSound != null)
		{
			Singleton<AudioManager>.Instance.Play(backgroundSound, 0.2f, 0f);
		}
	}


	private void Update()
	{
		// GameInput clears BackButtonDown while no player exists, so this pop-up can open only
		// with a player present.
		if (Singleton<GameInput>.Instance.BackButtonDown)
		{
			if (!Singleton<GameMenu>.Instance.IsActive && !Singleton<GameController>.Instance.IsLevelLoadingRunning && !ShowCutscene)
			{
				Singleton<GameSettings>.Instance.MenuPopUp.ShowPopUp();
			}
		}
	}

	private void UnloadObjects()
	{
		// The tagged player and DontDestroy objects are kept; other active root objects are
		// destroyed, taking their children with them.
		List<GameObject> notDestroyable = new List<GameObject>();
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		GameObject[] dontDestroy = GameObject.FindGameObjectsWithTag("DontDestroy");
		notDestroyable.Add(player);
		notDestroyable.AddRange(dontDestroy);

		GameObject[] gameObjects = GameObject.FindObjectsOfType<GameObject>();
		List<GameObject> parentObjects = new List<GameObject>(gameObjects);
		parentObjects.RemoveAll(x => x.transform.parent != null);

		foreach (GameObject gameObject in parentObjects)
		{
			if (gameObject != null)
			{
				if (gameObject.transform.parent == null && !notDestroyable.Contains(gameObject))
				{
					Destroy(gameObject);
				}
			}
		}
	}

	public void AddToLoadResetObjects(ILoading toAdd)
	{
		if (_ObjectsToLoadingReset != null)
		{
			_ObjectsToLoadingReset.Add(toAdd);
		}
	}

	private void ResetPlayerEffects()
	{
		Singleton<GameSettings>.Instance.SlowFastEffect.ForceReset();
	}

	private void ResetObjects()
	{
		if (_ObjectsToLoadingReset != null)
		{
			// The first pass drops null references; the cast in the second uses Unity's == so
			// destroyed MonoBehaviours, and entries that are not MonoBehaviours, are dropped
			// before OnLoadReset runs.
			_ObjectsToLoadingReset.RemoveAll(x => x == null);
			_ObjectsToLoadingReset.RemoveAll(x => x as MonoBehaviour == null);
			_ObjectsToLoadingReset.ForEach(x => x.OnLoadReset());
		}

	}


	public void UpdateSave(bool unlockNextLvl)
	{

		// Completing scene 0 unlocks level 2 and scene 1 unlocks level 3, each saved, mirrored in
		// its property and paired with an achievement; other scenes unlock nothing.
		if (unlockNextLvl)
		{
			if (_currentLoadedGameSceneIndex == 0)
			{
				SaveManager.SetBool("Level2Locked", false);
				Level2Locked = false;
				Singleton<GameAchievements>.Instance.Unlock("where_is_jeny");
			}
			else if (_currentLoadedGameSceneIndex == 1)
			{
				SaveManager.SetBool("Level3Locked", false);
				Level3Locked = false;
				Singleton<GameAchievements>.Instance.Unlock("china_town_madness");
			}
		}


	}

	public void ResetMenuStartLevelSet()
	{
		if (_MenuLevelSettings)
		{
			_MenuLevelSettings.ResetLevelSettings();
		}
	}


	void Awake()
	{
		_MenuLevelSettings = FindObjectOfType<LevelStartSet>();
		_ObjectsToLoadingReset = new List<ILoading>();

		// Restores the lock states that UpdateSave saved.
		Level2Locked = SaveManager.GetBool("Level2Locked");
		Level3Locked = SaveManager.GetBool("Level3Locked");
	}

	public int CurrentLoadedGameSceneIndex
	{
		get
		{
			return _currentLoadedGameSceneIndex;
		}
	}
}
