/*
 * Damages colliders that stay in its trigger and then disarms itself after the first hit: the
 * collider turns off, the attached effect stops, DOTween motion on its transform is killed and an
 * explosion effect spawns at its position. IgnorePlayer skips the player entirely, and
 * VsPlayerOnly limits new targets to the player. Enabling re-arms the collider, and disabling
 * clears the cached target for reuse.
 */
using DG.Tweening;
using UnityEngine;
using Misc.VFX;

public class CustomProjectile : MonoBehaviour
{
    public Damage DamageParams;
    public Collider2D Collider;
    public VFXEffect Effect;
    public bool VsPlayerOnly;
    public bool IgnorePlayer;
    public VFXEffect ExplosionFX;

    private Collider2D _cachedTarget;
    private IDamageable _cachedDamageable;

    protected virtual void OnEnable()
    {
        Collider.enabled = true;
    }

    protected virtual void OnDisable()
    {
        // Clearing the cache here means a reused projectile looks its target up again.
        _cachedDamageable = null;
        _cachedTarget = null;
    }

    protected virtual void OnTriggerStay2D(Collider2D col)
    {
        if (CanDamage(col))
        {
            Damage(col, DamageParams);
        }
    }

    protected virtual bool CanDamage(Collider2D target) => true;

    protected virtual void Damage(Collider2D target, Damage damage)
    {
        var damaged = false;
        
        var isPlayer = target.CompareTag("Player");
        // This check runs before the cache, so an ignored player is never damaged even if it was
        // cached.
        if (isPlayer && IgnorePlayer)
        {
            return;
        }
        
        if (target == _cachedTarget)
        {
            _cachedDamageable?.TakeDamage(DamageParams, gameObject, target.transform.position);
            damaged = true;
        }
        else if (isPlayer || !VsPlayerOnly) // only hit the player.
        {
            _cachedTarget = target;
            _cachedDamageable = target.GetComponent<IDamageable>();
            _cachedDamageable?.TakeDamage(DamageParams, gameObject, target.transform.position);
            damaged = true;
        }
        
        if (damaged)
        {
            Collider.enabled = false;
            Effect?.SetPlaying(false);
            // DOKill(false) stops tweens such as BossWeapon's DOMove without completing them, so
            // their OnComplete callbacks do not run.
            transform.DOKill(false);
            
            ExplosionFX?.Spawn(transform.position);
        }
    }
}
