/*
 * Throws projectiles while the ranged-attack button is held. Input sets a shooting flag, and
 * ProcessAbility checks a shot timer on each pass and starts the throw coroutine. The coroutine
 * raises the attack animation, spawns the projectile, tweens it toward the aim point and then
 * lowers the animation. Setting AbilityPermitted also turns the Fire1 button on or off.
 */
using System.Collections;
using Misc.VFX;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using DG.Tweening;
using UnityEngine;

public class CharacterThrowFireball : CharacterAbility
{
	[SerializeField] private float _delayBeforeAttackEnd = 0.5f;
	
  [SerializeField] private float _projectileDist = 3;
  [SerializeField] private float _projectileDuration = 1f;
	[SerializeField] private AnimationCurve _projectileCurve = AnimationCurve.Linear(0, 0, 1, 1);

	[SerializeField] private VFXEffect ProjectilePrefab;
  [SerializeField] private float _delayBetweenShots;
  [SerializeField] private float _delayBeforeThrow;
  [SerializeField] private Transform _projectileStart;
	[SerializeField] private Transform _projectileAim;

  private bool _shootingJustStart;
  private bool _shooting;
  private float _nextShotTime;
  private Coroutine _throwCoroutine;

  public override bool AbilityPermitted
	{
    get => base.AbilityPermitted;
    set
    {
      base.AbilityPermitted = value;
      _inputManager.SetButtonActive("Fire1", value);
    }
  }

  protected override void Initialization()
  {
    base.Initialization();
  }

  protected override void HandleInput()
  {
    if (_inputManager.RangedAttack.On)
    {
      ShootStart();
    }

    if (_inputManager.RangedAttack.Off)
    {
      ShootStop();
    }
  }

  public override void ProcessAbility()
  {
    base.ProcessAbility();

    if (!AbilityPermitted) return;

    if (_shootingJustStart)
    {
      _shootingJustStart = false;
    }

    if (_shooting && Time.time > _nextShotTime)
    {
      // The timer advances even while a throw is still running, so those ticks are skipped, not
      // queued. Example: with no throw delay, an end delay of 0.5 and 0.2 between shots, throws
      // start about 0.6 seconds apart.
      _nextShotTime = Time.time + _delayBetweenShots;

      // A null handle means no throw is in flight, and the coroutine clears the handle when it
      // ends.
      if (_throwCoroutine == null)
      {
        _throwCoroutine = StartCoroutine(ThrowProjectile());
      }
    }
  }

  private bool EvaluateShootConditions()
  {
    if (!AbilityPermitted || _condition.CurrentState != CharacterStates.CharacterConditions.Normal)
    {
      return false;
    }

    return true;
  }

  private void ShootStart()
  {
    if (!EvaluateShootConditions())
    {
      return;
    }

    _shootingJustStart = _shooting = true;
  }

  private void ShootStop()
  {
    // Stopping only clears the flags, so a throw that has already started still finishes.
    _shootingJustStart = _shooting = false;
  }
  
  private IEnumerator ThrowProjectile()
	{
    _animator?.SetBool(AnimatorConstants.PlayerParams.Attack, true);

    // Wait
		if (_delayBeforeThrow > 0)
		{
			yield return new WaitForSeconds(_delayBeforeThrow);
		}

		// Spawn
		var proj = ProjectilePrefab.Spawn<VFXEffect>(_projectileStart.position);
		// Only the direction is kept, so the travel length is _projectileDist whatever the aim
		// distance, unless aim and start coincide and the direction comes out zero.
		var dir = (_projectileAim.position - _projectileStart.position).normalized;
		// The end point is fixed from the start position at spawn time. When the tween completes,
		// the effect stops playing, is released after its delay and has its collider disabled.
		proj.transform.DOMove(_projectileStart.position + dir * _projectileDist, _projectileDuration).SetEase(_projectileCurve).OnComplete(() =>
		{
			proj.SetPlaying(false);
			proj.ReleaseAfterDelay();
			proj.GetComponent<Collider2D>().enabled = false;
		});

    yield return new WaitForSeconds(_delayBeforeAttackEnd);
    _animator?.SetBool(AnimatorConstants.PlayerParams.Attack, false);

    _throwCoroutine = null;
  }
  
  protected override void InitializeAnimatorParameters()
  {
    RegisterAnimatorParameter("PowerLevel", AnimatorControllerParameterType.Int);
  }

  public override void UpdateAnimator()
  {
    if (AbilityPermitted)
    {
      MMAnimator.UpdateAnimatorInteger(_animator, AnimatorConstants.PlayerParams.PowerLevel, 2);
    }
  }

  public override void Reset()
  {
    base.Reset();
  }
}
