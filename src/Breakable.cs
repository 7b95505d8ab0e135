/*
 * When killed while enabled and not invincible, spawns the death effect and an optional prefab
 * here, raises the death action, then destroys the object now or after the delay.
 */
using UnityEngine;
using Misc.VFX;

public class Breakable : Health
{
    [SerializeField] private GameObject _spawnOnDeath;
    protected override void Kill()
    {
        if (!enabled) return;
        if (Invincibility) return;
        
        this.DeathEffect?.Spawn(transform.position, transform.rotation);
        if (_spawnOnDeath != null) Instantiate(_spawnOnDeath, transform.position, Quaternion.identity);
        
        InvokeOnDeathAction();

        if (DelayBeforeDestruction > 0f) InvokeHelper.Invoke(DestroyObject, DelayBeforeDestruction);
        else DestroyObject();
    }
}
