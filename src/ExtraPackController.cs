/*
 * Drops a supply crate in front of this object at some phase starts and gives its contents to the
 * player when it is taken. Update polls game settings until a round controller exists, then
 * subscribes OnPhaseStart to its spawn system once. Each phase start rolls against a chance that
 * grows with the phase index and, on success, calls DropingBox after TimeToDropBox seconds.
 * TakingItems must follow a drop, because the pickup coroutine reads the crate clone and its
 * HitText. It adds random ammo, grenades and slow-motion tokens half a second apart, then destroys
 * the crate so the next one can drop.
 */
using UltraReal.WeaponSystem;
using AlviLix.BasicApi;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExtraPackController : MonoBehaviour
{
    public int distanceFromPlayer = 2;   
    public int heightOfInstantiate = 5;
    public GameObject boxModel;
    /// <summary>
    /// Divides the random roll in RandomNum, so larger values make drops likelier; it must not be
    /// zero, since integer division by zero throws.
    /// </summary>
    public int ChanceForExtraPackImplifier = 1;
    public Vector2 AmmoDraw;
    public Vector2 GrenadeDraw;
    public Vector2 SlowMotionDraw;
    public float TimeToDropBox = 4.5f;
    public GameObject HelicopterSound;
    public GameObject PickUpSound;

  
    private HitText _hitText;
    private GameObject _BoxModelClone;
    private PlayerStats _PlayerStatsAmmo;
    private Quaternion _HitTextRotation;
    private int _CurrentPhase,
                _PhaseQuantity,
                _ChanceForItems = 1;
    /// <summary>
    /// True while no crate is out; drops are ignored until the current crate has been taken.
    /// </summary>
    private bool _IsBoxTaken = true;
    private RoundController _RoundController;
    private bool _IsRoundControllerEnabled;

    void Update()
    {
        WaitForLvl();
    }

    void OnDestroy()
    {
        UnsubscribeEvents();
    }

    private void UnsubscribeEvents()
    {
        if (_RoundController)
        {
            _RoundController.SpawnSystem.OnPhaseStart -= OnPhaseStart;
        }
    }

    public void DropingBox()
    {       
        // A scheduled drop that fires while a crate is still out is discarded, so only one crate
        // exists at a time.
        if (_IsBoxTaken)
        {
            // Spawns distanceFromPlayer units ahead of and heightOfInstantiate units above this
            // object, the same point where the helicopter sound plays.
            _BoxModelClone = Instantiate(boxModel, transform.position + transform.forward * distanceFromPlayer + transform.up * heightOfInstantiate, transform.rotation);
            Debug.Log("Extra box droped");
            Debug.Log(CountingPercent(_ChanceForItems, _CurrentPhase, _PhaseQuantity) + " %");

            _hitText = _BoxModelClone.GetComponentInChildren<HitText>();
            _IsBoxTaken = false;
        }
    }

    public void TakingItems()
    {
        _PlayerStatsAmmo = GameSettings.Instance.PlayerStats;
   
        StartCoroutine(COR_TakingItems());
        Debug.Log("Item taken");

    }

    public void ResetExtraPackController()
    {
        UnsubscribeEvents();
        // Clearing the flag makes the next Update subscribe again, to whatever round controller is
        // current at that point.
        _IsRoundControllerEnabled = false;
        _IsBoxTaken = true;
    }
    public IEnumerator COR_TakingItems()
    {
        // The crate's rotation, turned 180 degrees about Y, sets how the pickup texts are
        // oriented.
        Quaternion rot = _BoxModelClone.transform.rotation;
        Vector3 final_rot = rot.eulerAngles;
        final_rot.y += 180;
        rot = Quaternion.Euler(final_rot);
        _HitTextRotation = rot;
        // Random.Range with ints excludes the upper bound, so an AmmoDraw of (2, 5) gives 2, 3 or
        // 4; equal bounds give that value.
        AddAmmo(RandomItemDrawing((int)AmmoDraw.x, (int)AmmoDraw.y));
        yield return new WaitForSeconds(0.5f);
        AddGrenade(RandomItemDrawing((int)GrenadeDraw.x, (int)GrenadeDraw.y));
        yield return new WaitForSeconds(0.5f);
        AddSlowMotion(RandomItemDrawing((int)SlowMotionDraw.x, (int)SlowMotionDraw.y));
        yield return new WaitForSeconds(1);
        Destroy(_BoxModelClone.gameObject);
        // Set only once the crate is gone, so a drop that lands while the pickup texts are
        // still showing cannot replace the crate this reads.
        _IsBoxTaken = true;
    }

    IEnumerator COR_ShowHud()
    {
        GameSettings.Instance.HUD.Show();
        yield return new WaitForSeconds(3);
        GameSettings.Instance.HUD.Hide();

    }

    private void OnPhaseStart(int phaseIndex)
    {
        // Example: phase index 3 of 10 gives 30 percent. A roll of 57 with a multiplier of 2
        // becomes 28, which is at most 30, so a crate is scheduled. Scene index 2 never gets
        // drops.
        if (RandomNum() <= CountingPercent(_ChanceForItems, phaseIndex, _PhaseQuantity) && GameController.Instance.CurrentLoadedGameSceneIndex != 2)
        {
            // The sound plays only when no crate is out, but the drop is still scheduled;
            // DropingBox checks the flag again after the delay.
            if (_IsBoxTaken)
            {
                AudioManager.Instance.Play(HelicopterSound, transform.position + transform.forward * distanceFromPlayer + transform.up * heightOfInstantiate, 1);
            }
            
            StartCoroutine(COR_DroppingBox()); 
        }
    }

    private int RandomItemDrawing(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    //Dodaje amunicje, granaty i SlowMotiony do postaci
    #region AdItems       
    private void AddAmmo(int PistolAmmo)
    {      
        _PlayerStatsAmmo.AmmoMagazines = _PlayerStatsAmmo.AmmoMagazines + PistolAmmo;
        // Stats are added even when the draw is zero; only positive amounts show a text and play a
        // sound.
        if (PistolAmmo > 0)
        {
            _hitText.SpawnText(_BoxModelClone.transform.position, _HitTextRotation, "Ammo x" + PistolAmmo);
            AudioManager.Instance.Play(PickUpSound, transform.position, 1);
        }       
    }

    private void AddGrenade(int GrenadeQuan)
    {
        _PlayerStatsAmmo.GrenadeQuantity = _PlayerStatsAmmo.GrenadeQuantity + GrenadeQuan;
        if (GrenadeQuan > 0)
        {
            _hitText.SpawnText(_BoxModelClone.transform.position, _HitTextRotation, "Grenade x" + GrenadeQuan);
            AudioManager.Instance.Play(PickUpSound, transform.position, 1);
        }
    }

    private void AddSlowMotion(int SlowMoQuan)
    {
        _PlayerStatsAmmo.SlowMotionTokken = _PlayerStatsAmmo.SlowMotionTokken + SlowMoQuan;
        if (SlowMoQuan > 0)
        {
            _hitText.SpawnText(_BoxModelClone.transform.position, _HitTextRotation, "Time Token  x" + SlowMoQuan);
            AudioManager.Instance.Play(PickUpSound, transform.position, 1);
        }
    }
    #endregion

    private float CountingPercent(int chance, int currPhase, int phaseQuan)
    {
        float per = chance;

        float currPhaseFloat = currPhase,
                phaseQuanFloat = phaseQuan;

        // Only the phase arguments shape the result: phase index 3 with 10 phases gives 30.
        per = (currPhaseFloat / phaseQuanFloat) * 100f;

        return per;
    }

    private float RandomNum()
    {
        // Range(1, 100) yields 1 to 99, and the integer division truncates before the conversion
        // to float, so 57 / 2 gives 28.
        return UnityEngine.Random.Range(1, 100) / ChanceForExtraPackImplifier;
    }

    IEnumerator COR_DroppingBox()
    {
        yield return new WaitForSeconds(TimeToDropBox);
        DropingBox();
    }

    private void WaitForLvl()
    {
        var enemySys = GameSettings.Instance.EnemySystem;
        if(enemySys != null)
        {
            // The phase count and index are refreshed every frame; DropingBox logs the percentage
            // derived from them.
            _PhaseQuantity = GameSettings.Instance.EnemySystem.PhaseQuantity;
            _CurrentPhase = GameSettings.Instance.EnemySystem.CurrentPhaseIndex;
        }
        // The flag makes sure OnPhaseStart is added to the event only once for each round
        // controller.
        if(!_IsRoundControllerEnabled)
        {
            _RoundController = GameSettings.Instance.CurrentRoundController;
            if(_RoundController)
            {
                _RoundController.SpawnSystem.OnPhaseStart += OnPhaseStart;
                _IsRoundControllerEnabled = true;
            }
        }
        
    }

    private void Awake()
    {
        // Disabling the component stops Update, so in scene index 2 it never subscribes to phase
        // starts.
        if(GameController.Instance.CurrentLoadedGameSceneIndex == 2)
        {
            enabled = false;
        }
    }
}
