/*
 * Tracks whether the player is dead. OnKill is raised when KillPlayer moves the player from alive
 * to dead, and OnWake on every WakePlayer. Before waking, the weapon and stats are reset for a
 * fresh start, or on a continue the current weapon's price is refunded as cash; extra packs are
 * reset in both cases.
 */
using AlviLix.BasicApi;
using UnityEngine;

public class Player : MonoBehaviour {

    #region events

    /// <summary>
    /// Ao matar o jogador
    /// </summary>
    public event System.Action OnKill;

    /// <summary>
    /// Ao acordar
    /// </summary>
    public event System.Action OnWake;

    #endregion

    #region Variaveis

    /// <summary>
    /// Foi morto alguma vez
    /// </summary>
    public bool WasKilledEver { get { return _WasKilledEver; } }
    /// <summary>
    /// Set by KillPlayer and never cleared here, unlike _wasKilled.
    /// </summary>
    private bool _WasKilledEver = false;

    /// <summary>
    /// Esta morto?
    /// </summary>
    public bool IsDead { get { return _wasKilled; } }
    private bool _wasKilled = false;

    #endregion

    #region methods

    /// <summary>
    /// Mata o jogador
    /// </summary>
    public void KillPlayer()
    {
        // Further kills while already dead raise no further OnKill.
        if (!_wasKilled)
        {
            if (OnKill != null)
            {
                OnKill();
            }
        }

        _wasKilled = true;
        _WasKilledEver = true;
    }

    /// <summary>
    /// Faz o jogador acordar
    /// </summary>
    public void WakePlayer()
    {
        // Scripts are reset before the flag clears and OnWake fires, so listeners see the reset
        // state.
        ResetPlayerScripts();
       
        _wasKilled = false;
        if (OnWake != null)
        {
            OnWake();
        }
    }

    /// <summary>
    /// Reseta controller do player para posterior Load
    /// </summary>
    private void ResetPlayerScripts()
    {
        if (!Singleton<GameController>.Instance.IsContinued)
        {
            var weaponController = Singleton<GameSettings>.Instance.WeaponController;
            if(weaponController != null)
            {
                weaponController.ResetController();
            }

            var playerStats = Singleton<GameSettings>.Instance.PlayerStats;
            if (playerStats != null)
            {
                playerStats.Reset();
            }
        }
        else
        {
            // PlayerStats, WeaponController and its CurrentWeapon must all be set when continuing.
            Singleton<GameSettings>.Instance.PlayerStats.AddCash(Singleton<GameSettings>.Instance.WeaponController.CurrentWeapon.price);
        }

        var extraPackController = Singleton<GameSettings>.Instance.ExtraPackController;
        if (extraPackController != null)
        {
            extraPackController.ResetExtraPackController();
        }        
    }

    #endregion
}
