/*
 * Timed invincibility. Enabling AbilityPermitted sets the health's invincibility and fires the
 * start and used events, and disabling it clears invincibility and fires stop. While enabled,
 * touching an enemy deals this ability's damage to that enemy.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;

public class CharacterInvincibility : CharacterAbility, IAbilityTimedHandle
{
  [SerializeField] private Damage _damage;

  private float _timeLeft;
  private bool _expiring;
  private bool _prevExpiring;

  public override bool AbilityPermitted
  {
    get
    {
      return base.AbilityPermitted;
    }
    set
    {
      // Only real changes fire events, so setting the same value again does nothing.
      if (base.AbilityPermitted != value)
      {
        base.AbilityPermitted = value;
        OnChangeAbilityPermission(value);
      }
    }
  }

  public void SetAbilityTimeLeft(float timeLeft)
  {
    _timeLeft = timeLeft;
    if (_timeLeft < 0)
    {
      _timeLeft = 0;
    }

    _prevExpiring = _expiring;
    // The previous flag is kept so ProcessAbility can spot the call that first entered the warning
    // window.
    _expiring = _timeLeft <= Constants.ABILITY_EXPIRING_WARN_TIME;
  }

  private void OnChangeAbilityPermission(bool permitted)
  {
    _health.Invincibility = permitted;
    if (permitted)
    {
      InvokeAbilityStart();

      InvokeAbilityUsed();
    }
    else
    {
      InvokeAbilityStop();
    }
  }

  public override void ProcessAbility()
  {
    base.ProcessAbility();

    if (!AbilityPermitted) 
    {
      return; 
    }

    _health.Invincibility = true;

    // The flags change only in SetAbilityTimeLeft, so this fires on each pass until the next call
    // updates them.
    if (_expiring && !_prevExpiring)
    {
      InvokeAbilityStopUsed();
    }
  }

  private void OnTriggerEnter2D(Collider2D col)
  {
    if (!AbilityPermitted)
    {
      return;
    }

    if (col.CompareTag("Enemy") && !_damage.NoDamage)
    {
      var damageable = col.GetComponent<IDamageable>();
      if (damageable != null)
      {
        damageable.TakeDamage(_damage, this.gameObject, col.transform.position);
      }
    }
  }

  protected override void InitializeAnimatorParameters()
  {
  }

  public override void UpdateAnimator()
  {
  }
}
