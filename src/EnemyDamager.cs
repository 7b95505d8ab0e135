/*
 * A damager that deals no contact damage while its own Health is recovering.
 */
using UnityEngine;

public class EnemyDamager : BaseDamager
{
    private Health _health;

    private void Awake()
    {
        _health = GetComponent<Health>();
    }

    protected override bool CanDamage(Collider2D target) => !_health.Recovering;
}
