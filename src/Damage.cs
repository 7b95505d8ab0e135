/*
 * Serializable damage descriptor; NoDamage is true only for the default type with an amount of
 * zero.
 */
using System;

[Serializable]
public struct Damage
{
    public DamageSource Source;
    public DamageType Type;
    public int Amount;

    public bool NoDamage => Type == DamageType.Default && Amount == 0;
}
