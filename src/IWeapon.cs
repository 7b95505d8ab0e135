/*
 * Weapon contract exposing its IWeaponHolder, a CanUse flag, and the muzzle point and direction.
 */
using UnityEngine;

public interface IWeapon
{
    IWeaponHolder Holder { get; }
    bool CanUse { get; }
    Vector3 MuzzlePoint { get; }
    Vector3 MuzzleDirection { get; }
}
