using UnityEngine;
using MoreMountains.Tools;

/// <summary>
/// Weapon holding the settings for the projectile it fires, edited in the inspector.
/// </summary>
public class TweenEffectWeapon : Weapon
{
    [Header("Spawn")]
    /// the object that this weapon will shoot
    public BaseProjectile ProjectileObject;
    /// the offset position at which the projectile will spawn, relative to the FiringPoint's position
    public Vector3 ProjectileSpawnOffset = Vector3.zero;
    /// the delay (in seconds) to wait before spawning a new projectile
    public float ProjectileSpawnDelay;
    /// the number of projectiles to spawn on each shot
    public int ProjectilesPerShot = 1;
    /// the spread (in degrees) to use when spawning multiple projectiles, set to zero to have them all spawn on the same angle (shotgun style)
    public Vector3 Spread = Vector3.zero;
    /// whether or not the weapon should rotate to align with the spread angle
    public bool RotateWeaponOnSpread;
    /// whether or not the spread should be random (if not it'll be equally distributed)
    public bool RandomSpread = true;
    /// <summary>
    /// Shown in the inspector but not editable there; code can still assign it because the field is
    /// public.
    /// </summary>
    [ReadOnly]
    /// the position at which the projectile will spawn
    public Vector3 SpawnPosition = Vector3.zero;
    protected Vector3 _flippedProjectileSpawnOffset;
    protected Vector3 _randomSpreadDirection;
    protected float _nextTimeUse;

    public override void Initialization()
    {
        // Runs the setup inherited from Weapon; leaving it out would skip that setup for this
        // weapon.
        base.Initialization();
    }

    /// <summary>
    /// Called at the start of the weapon's use
    /// </summary>
    protected override void WeaponUse()
    {
    }
}
