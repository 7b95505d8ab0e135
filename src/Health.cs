/*
 * Tracks hit points and handles damage for a character or object. TakeDamage filters hits by
 * source and type, Damage applies a hit and opens a recovery window, and Kill plays the death
 * response and destroys the object now or after a delay. Recovery blocks both Damage and Kill. A
 * negative end time, set on death, keeps recovery on until OnEnable, Initialization or a force
 * kill resets it.
 */
using System;
using Misc.VFX;
using UnityEngine;
using MoreMountains.Tools;

public class Health : MonoBehaviour, IDamageable
{
  [SerializeField] private int InitialHealth = 10;
  [SerializeField] private int MaximumHealth = 10;
  [SerializeField] private float RecoveringDuration = 3;
  [SerializeField] [EnumFlag] private DamageSource IgnoreDamage;

  [SerializeField] private VFXEffect DamageEffect;
  [SerializeField] private BaseAnimation DamageAnimation;
  [SerializeField] private bool ImmuneToKnockback;

  [SerializeField] protected VFXEffect DeathEffect;
  [SerializeField] protected bool DestroyOnDeath = true;
  [SerializeField] protected float DelayBeforeDestruction;
  [SerializeField] protected bool CollisionsOffOnDeath = true;
  [SerializeField] private Vector2 DeathForce = new Vector2(0f, 10f);

  [SerializeField] private int PointsWhenDestroyed;
  [SerializeField] private bool RespawnAtInitialLocation;

  public event Action OnHit;
  public event Action OnDamage;
  public event Action OnDeath;
  public event Action OnRevive;
  public event Action BeforeRevive;

  public int CurrentHealth { get; private set; }
  /// <summary>
  /// A value below zero means recovering with no end, and zero or a past time means not recovering.
  /// </summary>
  public bool Recovering => _recoveringEndTime < 0f || Time.time < _recoveringEndTime;
  public bool Invincibility { get; set; }
  public bool Shield { get; set; }

  public float RecoveringEndTime
  {
    get => _recoveringEndTime;
    set
    {
      // The setter only extends the window, so a shorter new duration cannot cut an ongoing one
      // short.
      if (value > _recoveringEndTime)
      {
        _recoveringEndTime = value;
      }
    }
  }

  protected Vector3 _initialPosition;
  protected MoreMountains.CorgiEngine.Character _character;
  protected Animator _characterAnimator;
  protected MoreMountains.CorgiEngine.CorgiController _controller;
  protected Collider2D _collider2D;
  
  protected bool _initialized;
  protected float _recoveringEndTime;

  protected virtual void Start()
  {
    Initialization();
  }

  protected virtual void Initialization()
  {
    _character = GetComponent<MoreMountains.CorgiEngine.Character>();
    
    if ((_character != null) && (_character.CharacterAnimator != null))
      _characterAnimator = _character.CharacterAnimator;

    if (_characterAnimator == null)
      _characterAnimator = GetComponent<Animator>();

    if (_characterAnimator != null)
      _characterAnimator.logWarnings = false;

    _controller = GetComponent<MoreMountains.CorgiEngine.CorgiController>();

    _collider2D = GetComponent<Collider2D>();

    CurrentHealth = InitialHealth;
    _initialPosition = transform.position;
    _initialized = true;
    _recoveringEndTime = 0f;
  }

  protected virtual void Damage(int damage, GameObject source, float recoveringDuration)
  {
    if (!enabled)
    {
      return;
    }

    if (Invincibility)
    {
      return;
    }

    if (Recovering)
    {
      return;
    }

    // OnHit is raised before the shield check, so a shielded hit still notifies listeners even
    // though no health is lost.
    OnHit?.Invoke();

    // With InitialHealth 0 this guard is skipped. For example, health 0 minus 1 damage goes to -1,
    // is clamped to 0 and triggers Kill.
    if (CurrentHealth <= 0 && InitialHealth != 0)
    {
      return;
    }

    if (!Shield)
    {
      CurrentHealth -= damage;
      OnDamage?.Invoke();
    }
    else
    {
      Debug.Log("Shield! No Damage!");
    }
    
    if (CurrentHealth < 0)
    {
      CurrentHealth = 0;
    }

    // Shielded hits still start recovery, the hurt animation, the Damage trigger and the effect.
    if (recoveringDuration > 0)
    {
      RecoveringStart(recoveringDuration);

      if (CurrentHealth > 0 && DamageAnimation != null)
      {
        DamageAnimation.Duration = recoveringDuration;
        DamageAnimation.Play();
      }
    }

    if (_characterAnimator != null)
    {
      _characterAnimator.SetTrigger("Damage");
    }

    DamageEffect?.Spawn<VFXEffect>(transform.position, transform.rotation);

    if (CurrentHealth <= 0)
    {
      CurrentHealth = 0;
      // The end time is cleared first because Kill refuses to run while recovering, and
      // RecoveringStart may have just set a future end. Example: 2 health, 3 damage and a 3-second
      // duration set the end 3 seconds ahead, and without this reset Kill would return early.
      _recoveringEndTime = 0f;
      Kill();
    }
  }

  protected virtual void Kill()
  {
    if (!enabled)
    {
      return;
    }

    if (Invincibility)
    {
      return;
    }

    if (Recovering)
    {
      return;
    }

    // A negative end time makes Recovering true indefinitely, so later Damage and Kill calls are
    // ignored.
    _recoveringEndTime = -1;
    CurrentHealth = 0;
    
    DeathEffect?.Spawn<VFXEffect>(transform.position, transform.rotation);

    if (_characterAnimator != null)
    {
      _characterAnimator.SetTrigger("Death");
    }

    if (_controller != null)
    {
      if (CollisionsOffOnDeath)
      {
        _controller.CollisionsOff();
        if (_collider2D != null) 
          _collider2D.enabled = false;
      }

      _controller.ResetOverrideParameters();

      if (DeathForce != Vector2.zero)
      {
        _controller.GravityActive(true);
          _controller.SetForce(DeathForce);
      }
    }
    
    InvokeOnDeathAction();

    // InvokeHelper only delays destruction, and DestroyObject still does nothing when
    // DestroyOnDeath is off.
    if (DelayBeforeDestruction > 0)
    {
      InvokeHelper.Invoke(DestroyObject, DelayBeforeDestruction);
    }
    else
    {
      DestroyObject();
    }
  }

  protected void InvokeOnDeathAction()
  {
    OnDeath?.Invoke();
  }

  public virtual void Revive()
  {
    if (!_initialized) { return; }

    if (_collider2D != null) { _collider2D.enabled = true; }

    if (_controller != null)
    {
      _controller.CollisionsOn();
      _controller.SetForce(Vector2.zero);
      _controller.ResetOverrideParameters();
    }

    if (RespawnAtInitialLocation) { transform.position = _initialPosition; }

    BeforeRevive?.Invoke();
    // This runs after the position reset, so the initial position is re-read from where the object
    // now stands, and health and recovery are reset.
    Initialization();
    OnRevive?.Invoke();
  }

  protected void DestroyObject()
  {
    if (!DestroyOnDeath) { return; }

    Destroy(gameObject);
  }

  public void AddHealth(int health, GameObject source) {
    // Health is capped at MaximumHealth; for example, 8 plus 5 with a maximum of 10 gives 10.
    CurrentHealth = Mathf.Min(CurrentHealth + health, MaximumHealth);
  }

  public void ResetHealthToMaxHealth() {
    CurrentHealth = MaximumHealth;
  }

  public void RecoveringStart(float duration = 0)
  {
    if (duration > 0)
    {
      RecoveringEndTime = Time.time + duration;
    }
  }

  protected virtual void OnEnable()
  {
    CurrentHealth = InitialHealth;
    // OnEnable runs before Start, so health is set here and set again by Initialization on the
    // first enable.
    _recoveringEndTime = 0f;
  }

  public bool TakeDamage(Damage damage, GameObject source, Vector3 hitPos)
  {
    // IgnoreDamage is a flag set, so any shared bit rejects the hit and returns false.
    if ((damage.Source & IgnoreDamage) != 0)
    {
      Debug.Log("Ignore damage source: " + damage.Source, gameObject);
      return false;
    }
    
    if (CurrentHealth <= 0 && InitialHealth != 0)
    {
      return false;
    }

    switch (damage.Type)
    {
      case DamageType.Default:
        Damage(damage.Amount, source, RecoveringDuration);
        break;
      case DamageType.Kill:
        Kill();
        break;
      case DamageType.ForceKill:
        // Both blockers that Kill checks are cleared, so only a disabled component can stop this
        // death.
        Invincibility = false;
        _recoveringEndTime = 0;
        Kill();
        break;
      default:
        return false;
    }

    // Returns true for any recognised type, even when Damage or Kill ignored the hit because of
    // invincibility or recovery.
    return true;
  }
}
