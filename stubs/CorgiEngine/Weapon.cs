// Stand-in for the platformer kit (Corgi Engine): the weapon base the game's weapons derive from (global, as the game names it).
using MoreMountains.CorgiEngine;
using UnityEngine;

/// <summary>A weapon held by a character (its Owner).</summary>
public class Weapon : MonoBehaviour
{
    public enum WeaponStates
    {
        WeaponIdle, WeaponStart, WeaponDelayBeforeUse, WeaponUse, WeaponDelayBetweenUses, WeaponStop,
        WeaponReloadStart, WeaponReload, WeaponReloadStop
    }

    /// <summary>The character holding the weapon; Initialization finds it among the parents when unset.</summary>
    public Character Owner { get; set; }

    public virtual void Initialization()
    {
        if (Owner == null) Owner = GetComponentInParent<Character>();
    }

    /// <summary>Called at the start of each use; subclasses fire here.</summary>
    protected virtual void WeaponUse() { }
}
