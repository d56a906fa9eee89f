/*
 * Runs two timed effects that change enemy speed. Slow motion starts from UseSlowMotionItem on a
 * button press. Fast motion starts from Update when a living player in the attack phase has no
 * active gun and no grenades. Each start switches an audio mixer snapshot, shows a rotating sphere
 * with its own texture and tint that fades in, scales the global enemy speed multiplier and each
 * enemy's animator speed by a percent, and swaps enemy shaders. COR_ResetEffect waits out the
 * fade-in plus the duration, then reverses all of it, and _IsEffectRunning blocks new starts until
 * that finishes. A forced reset runs when the player is killed, or during fast motion when a gun
 * becomes active.
 */
using System.Collections;
using System.Collections.Generic;
using AlviLix.BasicApi;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class SlowFastMotionEffect : MonoBehaviour
{
    public float fadeInTimeSlow;
    public float fadeInTimeFast = 0.5f;

    public float fadeOutTimeSlow;
    public float fadeOutTimeFast = 0.5f;

    public float effectDuration;

    public float fasteffectDuration = 10f;

    /// <summary>
    /// Both values are percents of the starting speed: 2 makes enemies run at 2% of normal, and 250
    /// at two and a half times normal.
    /// </summary>
    public float slowPercent = 2f;
    public float fastPercent = 250f;

    public float rotateSpeed = 100f;

    public Color enemyColorEffect = Color.gray;


    //sounds
    public AudioMixerSnapshot slowAudioEffect;
    public AudioMixerSnapshot fastAudioEffect;
    public AudioMixerSnapshot normalSnapshot;

    /// <summary>
    /// The alpha the sphere fades up to when an effect starts.
    /// </summary>
    [Range(0f, 1f)]
    public float maxAlpha = 0.5f;

    //sphere rendering
    [Header("Effect color")]
    public Color slowEffectColor = Color.blue;
    public Color fastEffectColor = Color.red;

    [Header("Graphics effect")]
    public GameObject graphicEffect;

    public Texture slowTexture;
    public Texture fastTexture;

    public Texture2D lutSlowMotion;
    public Texture2D lutFastMotion;

    [Header("Audio")]
    public GameObject slowIn;
    public GameObject slowOut;
    public GameObject fastIn;
    public GameObject fastOut;

    private bool _IsEffectRunning = false;

    /// <summary>
    /// The enemy list taken from the spawn system when an effect starts. The reset pass reuses it
    /// instead of fetching the list again.
    /// </summary>
    private List<EnemyController> _CurrentEnemies;

    private bool _IsFastMotionEffectRunning;

    /// <summary>
    /// The global multiplier read once in Start. It is the 100% base both for scaling and for
    /// restoring.
    /// </summary>
    private float _StartEnemySpeedMultiplier;

    /// <summary>
    /// Counts slow-motion uses for the lifetime of this component, and the achievement unlocks
    /// exactly on the tenth.
    /// </summary>
    private int _SlowMotionEffectCount;

    /// <summary>
    /// Holds the fast effect's timed reset so Update can stop it before forcing its own reset.
    /// </summary>
    private IEnumerator _FastResetEffect;

    public void DoFastMotionEffect()
    {
        if (_CurrentEnemies != null)
        {
            _CurrentEnemies.Clear();
        }

        DoAudioEffect(fadeInTimeFast, this.fastAudioEffect);
        DoGraphicEffect(false);
        ChangeEnemiesMotionAndColor(fastPercent, fadeInTimeFast);

        // StartCoroutine runs COR_ResetEffect up to its first wait at once, so _IsEffectRunning is
        // already true when this call returns.
        StartCoroutine(_FastResetEffect = COR_ResetEffect(fadeInTimeFast, this.fasteffectDuration, this.fadeOutTimeFast, false));

        //play sound
        Singleton<AudioManager>.Instance.Play(this.fastIn, transform.position, 1f);

        _IsFastMotionEffectRunning = true;
    }

    //DoSlowMotionEffect - efekt slow motion
    public void DoSlowMotionEffect()
    {
        if (_CurrentEnemies != null)
        {
            _CurrentEnemies.Clear();
        }

        DoAudioEffect(fadeInTimeSlow, this.slowAudioEffect);
        DoGraphicEffect(true);
        ChangeEnemiesMotionAndColor(slowPercent, fadeInTimeSlow);
        

        // The slow effect's reset is not stored, so the early-stop path in Update applies only to
        // fast motion.
        StartCoroutine(COR_ResetEffect(fadeInTimeSlow, this.effectDuration, this.fadeOutTimeSlow, true));

        //play sound
        Singleton<AudioManager>.Instance.Play(this.slowIn, transform.position, 1f);

        _SlowMotionEffectCount++;
        if (_SlowMotionEffectCount == 10)
        {
            Singleton<GameAchievements>.Instance.Unlock("neo");
        }
    }

    public void ForceReset()
    {
        // With zero fade-in and isForce set, the reset waits 1 second, restores everything and
        // plays the fast-out sound, since isSlow is false.
        StartCoroutine(COR_ResetEffect(0f, 0f, 0.5f, false, true));
    }

    private void DoGraphicEffect(bool slow)
    {
        if (this.graphicEffect != null)
        {
            var meshRenderer = this.graphicEffect.GetComponent<MeshRenderer>();
            if (meshRenderer != null)
            {
                Texture texture = slow ? this.slowTexture : this.fastTexture;
                meshRenderer.material.mainTexture = texture;
                meshRenderer.material.color = slow ? this.slowEffectColor : this.fastEffectColor;
            }

            // For both effects, the spin lasts the slow fade-in plus the slow fade-out plus the
            // chosen duration. Example: fadeInTimeSlow 1, fadeOutTimeSlow 1 and fasteffectDuration
            // 10 spin for 12 seconds.
            float duration = slow ? this.effectDuration : this.fasteffectDuration;
            StartCoroutine(COR_RotateSphere(fadeInTimeSlow + fadeOutTimeSlow + duration));
            StartCoroutine(this.COR_FadeGraphicsEffect(maxAlpha, fadeInTimeSlow, false));
            this.graphicEffect.SetActive(true);
        }
    }

    public bool IsEffectRunning
    {
        get { return _IsEffectRunning; }
    }

    private void ResetGraphicEffect()
    {
        if (this.graphicEffect != null)
        {
            StartCoroutine(this.COR_FadeGraphicsEffect(0f, fadeOutTimeSlow, true));
        }
    }

    private IEnumerator COR_RotateSphere(float duration)
    {
        if (this.graphicEffect != null)
        {
            while (duration > 0f)
            {
                // Degrees per second are rotateSpeed times 100, so the default of 100 turns the
                // sphere 10000 degrees per second around world up.
                this.graphicEffect.transform.Rotate(Vector3.up, Time.deltaTime * rotateSpeed * 100f, Space.World);
                duration -= Time.deltaTime;
                yield return null;
            }
        }
    }

    private IEnumerator COR_FadeGraphicsEffect(float alpha, float fadeDuration, bool reset)
    {
        if (this.graphicEffect != null)
        {
            var renderer = this.graphicEffect.GetComponent<MeshRenderer>();

            if (renderer != null)
            {
                float elapsedTime = 0f;

                // A fade-in first sets alpha to zero so the sphere always starts from transparent,
                // while a reset fades from whatever alpha it has.
                if (!reset)
                {
                    var color = renderer.material.color;
                    color.a = 0f;
                    renderer.material.color = color;
                }

                var currentColor = renderer.sharedMaterial.color;
                // The target keeps the material's RGB and replaces only the alpha.
                var destinationColor = new Color(currentColor.r, currentColor.g, currentColor.b, alpha);

                while (elapsedTime < fadeDuration)
                {
                    var t = (elapsedTime / fadeDuration);
                    // Each frame lerps from the current color rather than a fixed start, so the
                    // change is fast at first and slows as it nears the target.
                    renderer.material.color = Color.Lerp(renderer.material.color, destinationColor, t);

                    elapsedTime += Time.deltaTime;
                    yield return new WaitForEndOfFrame();
                }
                // The loop ends with t below one, or never runs for a zero duration, so the target
                // alpha is set here.
                renderer.material.color = destinationColor;

                if (reset)
                {
                    this.graphicEffect.SetActive(false);
                }
            }
        }
    }

    private void DoAudioEffect(float duration, AudioMixerSnapshot snapshot)
    {
        if (snapshot != null)
        {
            snapshot.TransitionTo(duration);
        }
    }

    /// <summary>
    /// With reset false, the enemy list is taken fresh from the spawn system. With reset true, the
    /// list taken at start is reused, so the enemies changed by the effect are the ones restored.
    /// </summary>
    private void ChangeEnemiesMotionAndColor(float percent, float duration, bool reset = false)
    {
        var spawnSystem = Singleton<GameSettings>.Instance.EnemySystem;

        if (spawnSystem != null)
        {
            if (!reset)
            {
                _CurrentEnemies = spawnSystem.Enemies;
            }

            if (_CurrentEnemies != null && _CurrentEnemies.Count > 0)
            {
                _CurrentEnemies.ForEach(x =>
                {
                    // Each enemy gets its own speed coroutine, but all of them write the same
                    // static multiplier and each ends on the same target, so the result matches a
                    // single fade.
                    StartCoroutine(this.COR_FadeEnemySpeed(x, percent, duration, reset));
                });
                _CurrentEnemies.ForEach(x => {
                    // The reset passes 100 percent, so each animator's target is its
                    // StartAnimSpeed.
                    StartCoroutine(this.COR_FadeEnemyAnimationSpeed(x, percent, duration));
                });

                _CurrentEnemies.ForEach(x => {
                    StartCoroutine(this.COR_FadeEnemyColor(x, reset));
                });
            }
            else
            {
                Debug.Log("NO ENEMIES FOUND! reset:" + reset);
            }
        }
    }

    private IEnumerator COR_FadeEnemySpeed(EnemyController enemy, float percent, float duration, bool reset)
    {
        var destinationSpeed = 0f;

        if (!reset)
        {
            // With a start multiplier of 1, percent 2 gives 0.02 and percent 250 gives 2.5. A
            // reset always returns to the stored start value.
            destinationSpeed = this._StartEnemySpeedMultiplier * percent / 100f;
        } else
        {
            destinationSpeed = this._StartEnemySpeedMultiplier;
        }

        var currentMultiplier = EnemyController.globalSpeedMultiplier;

        var elapsedTime = 0f;


        // The fade stops early if the enemy is destroyed, and a zero duration skips the loop. In
        // both cases the assignment after the loop still sets the target.
        while (elapsedTime < duration && enemy != null)
        {

            var t = (elapsedTime / duration);
            EnemyController.globalSpeedMultiplier = Mathf.Lerp(currentMultiplier, destinationSpeed, t);

            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        EnemyController.globalSpeedMultiplier = destinationSpeed;
    }

    private IEnumerator COR_FadeEnemyAnimationSpeed(EnemyController enemy, float percent, float duration)
    {
        // With StartAnimSpeed 1, percent 2 gives 0.02 and percent 100 gives 1.
        var destinationAnimSpeed = enemy.AnimatorUpdater.StartAnimSpeed * percent / 100f;
        var elapsedTime = 0f;

        while (elapsedTime < duration && enemy != null)
        {

            var t = (elapsedTime / duration);
            enemy.AnimatorUpdater.SetAnimatorSpeed(Mathf.Lerp(enemy.AnimatorUpdater.CurrentAnimSpeed, destinationAnimSpeed, t));

            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator COR_FadeEnemyColor(EnemyController enemy, bool reset)
    {
        if (enemy)
        {
            if (!reset)
            {
                // During an effect, enemies are drawn with the Unlit/Texture shader, and the reset
                // path restores their own shader.
                var effectShader = Shader.Find("Unlit/Texture");
                enemy.SwapShader(effectShader);
            }
            else
            {
                enemy.ResetShader();
            }
        }
        yield return null;
    }

    private IEnumerator COR_ResetEffect(float fadeInDuration, float effectDuration, float fadeOutDuration, bool isSlow, bool isForce = false)
    {
        _IsEffectRunning = true;
        // Slow uses the effectDuration argument, while fast always uses fasteffectDuration and a
        // forced reset uses 1 second. Example: a slow effect with fadeInTimeSlow 1 and
        // effectDuration 5 waits 6 seconds before restoring.
        float dur = isSlow ? effectDuration : fasteffectDuration;
        dur = isForce ? 1f : dur;

        yield return new WaitForSeconds(fadeInDuration + dur);
        DoAudioEffect(fadeOutDuration, this.normalSnapshot);
        // Enemies and the sphere are restored over fadeOutTimeSlow for every effect, and the
        // fadeOutDuration argument drives only the audio transition.
        ChangeEnemiesMotionAndColor(100f, fadeOutTimeSlow, true);
        ResetGraphicEffect();

        if (isSlow)
        {
            Singleton<AudioManager>.Instance.Play(this.slowOut, transform.position, 1f);
        }
        else
        {
            Singleton<AudioManager>.Instance.Play(this.fastOut, transform.position, 1f);
        }
        // _IsEffectRunning stays true until the restore has had time to finish, so no effect can
        // start partway through it.
        yield return new WaitForSeconds(fadeOutTimeSlow);

        _IsEffectRunning = false;
        _IsFastMotionEffectRunning = false;
    }

    private void Update()
    {
        var weaponController = Singleton<GameSettings>.Instance.WeaponController;
        // Fast motion starts automatically only when no effect is running, no gun is active and
        // grenades are used up.
        if (!_IsEffectRunning && weaponController != null && !weaponController.AnyGunIsActive && Singleton<GameSettings>.Instance.PlayerStats.GrenadeQuantity <= 0)
        {
            var roundController = Singleton<GameSettings>.Instance.CurrentRoundController;
            var player = Singleton<GameSettings>.Instance.Player;

            if (player != null && !player.IsDead)
            {
                if (roundController != null && roundController.RoundPhase == RoundController.RoundState.AttakPhase)
                {
                    DoFastMotionEffect();
                }
            }
        }

        // Picking up an active gun ends the fast effect early through a forced reset, which takes
        // the place of the fast effect's own timed reset.
        if (_IsFastMotionEffectRunning && weaponController != null && weaponController.AnyGunIsActive)
        {
            StopCoroutine(_FastResetEffect);
            ForceReset();
            _IsFastMotionEffectRunning = false;
            // After the forced reset, the weapon controller is told to refresh its weapon swap.
            weaponController.RefreshWeaponsSwap();
        }
    }

    private void Start()
    {
        _CurrentEnemies = new List<EnemyController>();
        _StartEnemySpeedMultiplier = EnemyController.globalSpeedMultiplier;
        // A player kill triggers a forced reset, and OnDestroy removes this handler again.
        Singleton<GameSettings>.Instance.Player.OnKill += OnReset;
    }

    private bool CanStartEffect
    {
        get
        {
            if (Singleton<GameSettings>.Instance.CurrentRoundController != null)
            {
                return Singleton<GameSettings>.Instance.CurrentRoundController.RoundPhase == RoundController.RoundState.AttakPhase;    
            }
            return false;
        }
    }

    public void UseSlowMotionItem()
    {
        if (Singleton<GameInput>.Instance.SlowMotionButtonDown && !_IsEffectRunning && CanStartEffect)
        {
            DoSlowMotionEffect();
            _IsEffectRunning = true;
        }
    }

    private void OnReset()
    {
        ForceReset();
    }

    private void OnDestroy()
    {
        // The singleton and the player are checked first because either may already be gone when
        // this component is destroyed.
        if (Singleton<GameSettings>.Instance && Singleton<GameSettings>.Instance.Player)
        {
            Singleton<GameSettings>.Instance.Player.OnKill -= OnReset;
        }
    }
}
