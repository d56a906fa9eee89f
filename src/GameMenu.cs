/*
 * A singleton that switches between the menu panel and the stats panel, toggles listed objects
 * when a level starts and when the menu opens, and plays the error sound. Start looks up the
 * StatsPanel child. IsActiveStatsPanel, the collider toggles and UpdateStatsPanel all depend on
 * that lookup having run. Going from stats to menu runs as a coroutine that waits briefly, shows a
 * full-screen ad, hides the stats, resets the controller's start-level set and enables the menu.
 */
using System.Collections;
using System.Collections.Generic;
using AlviLix.BasicApi;
using UnityEngine;

public class GameMenu : Singleton<GameMenu>
{
    public GameObject menuPanel;
    public GameObject statsPanel;
    public GameObject errorSound;
    public ContinueFromLastWaveButton continueFromLastWaveButton;

    public List<GameObject> disableOnStartLevel;
    public List<GameObject> enableOnStartMenu;

    private StatsPanel _StatsPanel;

    /// <summary>
    /// Uses activeSelf, so the menu counts as active even while one of its parents is inactive.
    /// </summary>
    public bool IsActive
    {
        get { return this.menuPanel.activeSelf; }
    }

    public bool IsActiveStatsPanel
    {
        // Uses activeInHierarchy, so this is true only when the panel and all of its parents are
        // active.
        get { return this._StatsPanel.gameObject.activeInHierarchy; }
    }

    void Start()
    {
        // Passing true includes inactive children, so the panel is found even while it is hidden.
        _StatsPanel = GetComponentInChildren<StatsPanel>(true);
        if (this._StatsPanel == null)
        {
            Debug.LogError("Stats panel not found!");  
        }
    }

    public void SwitchStatsPanelToMenu()
    {
        StartCoroutine(COR_SwitchStatsToMenu());
    }

    public void DisableMenu()
    {
        if (this.menuPanel != null)
        {
            this.menuPanel.SetActive(false);
        }
    }

    public void EnableCollidersOnButtons()
    {
        this._StatsPanel.EnableCollidersOnButtons();
    }

    public void DisableCollidersOnButtons()
    {
        this._StatsPanel.DisableCollidersOnButtons();
    }

    public void DisableOnLevelLoading()
    {
        if (disableOnStartLevel != null)
        {
            disableOnStartLevel.ForEach(x =>
            {
                x.SetActive(false);
            });
        }
    }

    public void EnableMenu()
    {
        if (this.menuPanel != null)
        {
            this.menuPanel.SetActive(true);
            // Objects in enableOnStartMenu are switched on only when menuPanel is assigned.
            this.enableOnStartMenu.ForEach(x =>
            {
                x.SetActive(true);
            });
        }
    }

    public void DisableStatsPanel()
    {
        if (this.statsPanel != null)
        {
            this.statsPanel.SetActive(false);
        }
    }

    public void EnableStatsPanel()
    {
        if (this.statsPanel != null)
        {
            this.statsPanel.SetActive(true);
            // The continue button is refreshed every time the stats panel is shown, so its state
            // matches the moment of display.
            if (continueFromLastWaveButton != null)
            {
                continueFromLastWaveButton.RefreshButton();
            }
        }
    }

    public void UpdateStatsPanel(int currentRound, int roundQuantity, bool isRoundComplete = false)
    {
        if (this._StatsPanel)
        {
            var playerStats = Singleton<GameSettings>.Instance.PlayerStats;
            // The panel is refreshed with the round-complete flag before the current round and
            // player figures are written into it.
            _StatsPanel.RefreshPanel(isRoundComplete);
            _StatsPanel.SetStats(currentRound, roundQuantity, playerStats.Points, playerStats.Headshots, playerStats.KilledEnemies);
        }
    }

    public void PlayErrorAudio()
    {
        Singleton<AudioManager>.Instance.Play(errorSound, Vector3.zero, 1f);
    }

    private IEnumerator COR_SwitchStatsToMenu()
    {
        // The 0.25 second wait comes before the ad and the panel swap.
        yield return new WaitForSeconds(0.25f);
        
        AdsManager.Instance.ShowFullScreenAd();
        
        this.DisableStatsPanel();
        Singleton<GameController>.Instance.ResetMenuStartLevelSet();
        this.EnableMenu();
    }
}
