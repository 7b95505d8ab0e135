/*
 * Pickable contract in which CanPick's System.Boolean is the same type as bool.
 */
using System;

public interface IPickable
{
    Boolean CanPick();
    void Pick();
}
