/*
 * TakeDamage receives the Damage, its source GameObject and the hit position, and returns a bool.
 */
using UnityEngine;

public interface IDamageable
{
    bool TakeDamage(Damage damage, GameObject source, Vector3 hitPos);
}
