using UnityEngine;

/// <summary>
/// Plays an enemy's animator states and sets the animator's speed. StartAnimSpeed is the speed that the animator
/// had when first used, kept after the enemy is gone; the slow and fast motion effects scale from it.
/// </summary>
public class AnimatorUpdater : MonoBehaviour
{
    public string walkState = "Walk";
    public string runState = "Run";
    public string attackState = "Attack";
    public string dieState = "Die";

    private Animator _Animator;
    private float _StartAnimSpeed;

    private Animator CurrentAnimator
    {
        get
        {
            Init();
            return _Animator;
        }
    }

    public float StartAnimSpeed
    {
        get
        {
            Init();
            return _StartAnimSpeed;
        }
    }

    public float CurrentAnimSpeed
    {
        get { return CurrentAnimator.speed; }
    }

    public void PlayWalk()
    {
        CurrentAnimator.Play(walkState);
    }

    public void PlayRun()
    {
        CurrentAnimator.Play(runState);
    }

    public void PlayAttack()
    {
        CurrentAnimator.Play(attackState);
    }

    public void PlayDie()
    {
        CurrentAnimator.Play(dieState);
    }

    public void SetAnimatorSpeed(float speed)
    {
        CurrentAnimator.speed = speed;
    }

    /// <summary>
    /// Takes the animator and its speed on first use.
    /// </summary>
    private void Init()
    {
        if (ReferenceEquals(_Animator, null))
        {
            _Animator = GetComponent<Animator>();
            _StartAnimSpeed = _Animator.speed;
        }
    }
}
