/*
 * Physics-driven projectile that resets its state when enabled. Its first Movement call with a
 * nonzero direction pushes the Rigidbody2D once with direction times speed, replacing the delay
 * and owner-dead checks in Projectile.
 */
using UnityEngine;

public class ThrownProjectile : Projectile
{
    protected Rigidbody2D _rigidBody2D;
    protected Vector2 _throwingForce;
    protected bool _forceApplied;
    protected new void OnEnable()
    {
        _rigidBody2D = GetComponent<Rigidbody2D>();
        SetInitial();
        _forceApplied = false;
    }
    
    /// <summary>
    /// Applies the throwing force once
    /// </summary>
    protected override void Movement()
    {
        if (!_forceApplied && Direction != Vector3.zero)
        {
            _throwingForce = Direction * _speed;
            _rigidBody2D.AddForce(_throwingForce);
            _forceApplied = true;
        }
    }

    /// <summary>
    /// Overridden as empty so trigger contacts neither damage anything nor despawn this projectile.
    /// </summary>
    protected override void OnTriggerEnter2D(Collider2D col)
    {
    }
}
