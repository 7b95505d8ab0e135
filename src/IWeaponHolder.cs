/*
 * Holder contract supplying a weapon slot Transform and an Animator.
 */
using UnityEngine;

public interface IWeaponHolder 
{
    Transform GetWeaponSlot();
    Animator GetAnimator();
}
