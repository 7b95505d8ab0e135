/*
 * Tracks a stance level that UpAbilityLevel raises and hits lower. While the level is above zero,
 * each ProcessAbility pass keeps the health shield on and lets fireballs be thrown. Once the level
 * is zero, that pass clears both flags and switches this ability off until UpAbilityLevel runs
 * again.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

public class CharacterHardy : CharacterAbility, IAbilityLevelHandle
{
  private CharacterThrowFireball _abilityThrowFireball;
  private int _level = 0;

  public int Level => _level;

  [ContextMenu("UpAbilityLevel")]
  public void UpAbilityLevel()
  {
    // The level is clamped at the maximum, so a call at the top still re-sends the stance trigger
    // and AbilityStart.
    _level = Mathf.Min(Constants.ABILITY_POWERFULL_MAX_LEVEL, _level + 1);
    _character.CharacterAnimator.SetInteger(AnimatorConstants.PlayerParams.Stance, _level);
    _character.CharacterAnimator.SetTrigger(AnimatorConstants.PlayerParams.StanceChange);

    if (_level > 0)
    {
      AbilityPermitted = true;
      InvokeAbilityStart();
    }
  }

  protected override void Initialization()
  {
    base.Initialization();

    _health.OnHit += _health_OnHit;

    _abilityThrowFireball = GetComponent<CharacterThrowFireball>();
  }

  private void _health_OnHit()
  {
    if (_level > 0)
    {
      _level -= 1;
    }

    // This runs on every hit at level zero, not only on the hit that drops the level there.
    if (_level == 0)
      InvokeAbilityStop();

    _character.CharacterAnimator.SetInteger(AnimatorConstants.PlayerParams.Stance, _level);
    _character.CharacterAnimator.SetTrigger(AnimatorConstants.PlayerParams.StanceChange);
  }
  
  public override void ProcessAbility()
  {
    base.ProcessAbility();
  
    if (!AbilityPermitted)
    {
      return;
    }

    // These flags are set before the level check, so the last pass at zero turns the shield and
    // fireballs off before AbilityPermitted goes false and stops later passes.
    _health.Shield = _level > 0;
    _abilityThrowFireball.AbilityPermitted = _level > 0;

    if (_level <= 0) 
    {
      _level = 0;

      AbilityPermitted = false;
      InvokeAbilityStopUsed();
    }
    else
    {
    InvokeAbilityUsed();
    }
  }

  protected override void InitializeAnimatorParameters()
  {
    RegisterAnimatorParameter("PowerLevel", AnimatorControllerParameterType.Int);
  }

  public override void UpdateAnimator()
  {
    // Also at level 0, which ProcessAbility reaches by switching the ability off.
    if (AbilityPermitted || _level == 0)
    {
      MMAnimator.UpdateAnimatorInteger(_animator, "PowerLevel", _level, _character._animatorParameters);
    }
  }
}
