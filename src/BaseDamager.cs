/*
 * Deals damage on every physics step that a collider stays inside this object's trigger, unless
 * _disabled is set or a subclass's CanDamage refuses. The last collider hit and its IDamageable
 * are cached, so repeated contacts with the same collider skip the component lookup.
 */
using UnityEngine;

public class BaseDamager : MonoBehaviour
{
    [SerializeField] protected bool _disabled;
    [SerializeField] protected Damage _damage;
    [SerializeField] protected bool _vsPlayerOnly = true;

    private Collider2D _cachedTarget;
    private IDamageable _cachedDamageable;

    protected void OnTriggerStay2D(Collider2D col)
    {
        if (_disabled)
        {
            return;
        }

        if (CanDamage(col))
        {
            Damage(col, _damage);
        }
    }

    protected virtual bool CanDamage(Collider2D target) => true;

    protected virtual void Damage(Collider2D target, Damage damage)
    {
        // The player-only check runs only on first contact, so a cached target keeps taking
        // damage; a cached collider with no IDamageable takes none.
        if (target == _cachedTarget)
        {
            _cachedDamageable?.TakeDamage(_damage, gameObject, target.transform.position);
            return;
        }

        // When _vsPlayerOnly is false, any collider is hit; one without an IDamageable takes
        // nothing.
        if (target.CompareTag("Player") || !_vsPlayerOnly) // only hit the player.
        {
            // A new collider replaces the cache, so alternating between two targets repeats the
            // lookup on every switch.
            _cachedTarget = target;
            _cachedDamageable = target.GetComponent<IDamageable>();
            _cachedDamageable?.TakeDamage(_damage, gameObject, target.transform.position);
        }
    }
}
