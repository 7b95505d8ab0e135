/*
 * Projectile contract exposing Vector3 position and direction plus its IWeapon.
 */
using UnityEngine;

public interface IProjectile
{
    Vector3 Position { get; }
    Vector3 Direction { get; }
    IWeapon Weapon { get; }
}
