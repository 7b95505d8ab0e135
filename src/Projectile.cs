/*
 * Extends the base projectile with a delayed start, an optional despawn once the owning weapon's
 * character is dead, and sprite-based flipping. SetDelay hides the model and records a start time,
 * and Movement waits until that time, shows the model again and runs the base movement. When a
 * SpriteRenderer exists, flipping toggles its flipX instead of scaling, and SetInitial restores
 * the flipX captured in Init.
 */
using UnityEngine;

public class Projectile : BaseProjectile
{
    [SerializeField] protected GameObject _model;
    [SerializeField] protected float InitialInvulnerabilityDuration;
    [SerializeField] protected bool _despawnOnOwnerDead;
    
    protected SpriteRenderer _spriteRenderer;
    protected WaitForSeconds _initialInvulnerabilityDurationWFS;
    protected bool _initialFlipX;
    protected float _startTime;
    protected override void Init()
    {
        base.Init();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _initialInvulnerabilityDurationWFS = new WaitForSeconds(InitialInvulnerabilityDuration);
        if (_spriteRenderer != null)
        {
            _initialFlipX = _spriteRenderer.flipX;   
        }
    }

    public virtual void SetDelay(float delay)
    {
        _model.SetActive(false);
        _startTime = Time.time + delay;
    }

    protected override void Movement()
    {
        // Checked before the delay so a projectile that is still waiting is removed as well; when
        // this flag is set, SetWeapon must have been called first.
        if (_despawnOnOwnerDead && _weapon.Owner.ConditionState.CurrentState ==
            MoreMountains.CorgiEngine.CharacterStates.CharacterConditions.Dead)
        {
            Despawn();
            return;
        }
        
        if (Time.time < _startTime)
            return;
        
        if (!_model.activeSelf)
            _model.SetActive(true);
        
        base.Movement();
    }
    
    protected override void SetInitial()
    {
        base.SetInitial();
        if (_spriteRenderer != null)
        {
            _spriteRenderer.flipX = _initialFlipX;
        }
    }
    
    protected override void Flip()
    {
        if (_spriteRenderer != null)
        {
            _spriteRenderer.flipX = !_spriteRenderer.flipX;
            return;
        }
        transform.localScale = Vector3.Scale(transform.localScale, _flipValue);
    }
}
