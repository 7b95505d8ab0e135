/*
 * Drives several Animators from one weapon state. InitializeAnimatorParameters must run first: it
 * builds one list per animator holding those configured parameter names that the animator actually
 * has. UpdateAnimator then sets one bool per state and two aim-angle floats on every animator, and
 * uses those lists to skip parameters that an animator lacks. The sound methods are virtual with
 * empty bodies.
 */
using MoreMountains.Tools;
using System.Collections.Generic;
using UnityEngine;

public class WeaponAnimator : MonoBehaviour
{
    /// <summary>
    /// Every animator here is updated the same way; _animatorParameters is indexed in parallel with
    /// this list.
    /// </summary>
    [Header("Animation")]
    public List<Animator> Animators;

    [Header("Animation Parameters Names")]
    public string IdleAnimationParameter;
    public string StartAnimationParameter;
    public string DelayBeforeUseAnimationParameter;
    public string SingleUseAnimationParameter;
    public string UseAnimationParameter;
    public string DelayBetweenUsesAnimationParameter;
    public string StopAnimationParameter;
    public string ReloadStartAnimationParameter;
    public string ReloadAnimationParameter;
    public string ReloadStopAnimationParameter;

    /// <summary>
    /// These float parameters receive the aim angle and the relative aim angle on every update.
    /// </summary>
    public string WeaponAngleAnimationParameter;
    public string WeaponAngleRelativeAnimationParameter;

    [Header("Sounds")]
    public AudioClip WeaponStartSfx;
    public AudioClip WeaponUsedSfx;
    public AudioClip WeaponStopSfx;
    public AudioClip WeaponReloadSfx;
    public AudioClip WeaponReloadNeededSfx;

    /// <summary>
    /// Holds one list per animator of the parameter names found on it; InitializeAnimatorParameters
    /// fills it and UpdateAnimator reads it to decide what to set.
    /// </summary>
    protected List<List<string>> _animatorParameters = new List<List<string>>();


    public virtual void SfxPlayWeaponStartSound()
    {
        
    }
    
    public virtual void SfxPlayWeaponUsedSound()
    {
        
    }
    
    public virtual void SfxPlayWeaponStopSound()
    {
        
    }
    
    public virtual void SfxPlayWeaponReloadNeededSound()
    {
        
    }
    
    public virtual void SfxPlayWeaponReloadSound()
    {
        
    }

    public virtual void InitializeAnimatorParameters()
    {   
        // All the lists are created before the second loop so that _animatorParameters[i] exists
        // when that loop reaches animator i.
        for (int i = 0; i < Animators.Count; i++)
            _animatorParameters.Add(new List<string>());

        for (int i = 0; i < Animators.Count; i++)
        {
            // A name is recorded only if the animator has a parameter with that name and the given
            // type: the two angles as floats and every other name as a bool.
            MMAnimator.AddAnimatorParamaterIfExists(Animators[i],
                WeaponAngleAnimationParameter, AnimatorControllerParameterType.Float, _animatorParameters[i]);

            MMAnimator.AddAnimatorParamaterIfExists(Animators[i],
                WeaponAngleRelativeAnimationParameter, AnimatorControllerParameterType.Float,
                _animatorParameters[i]);

            MMAnimator.AddAnimatorParamaterIfExists(Animators[i], 
                IdleAnimationParameter, AnimatorControllerParameterType.Bool, 
                _animatorParameters[i]);

            MMAnimator.AddAnimatorParamaterIfExists(Animators[i],
                StartAnimationParameter, AnimatorControllerParameterType.Bool,
                _animatorParameters[i]);
            
            MMAnimator.AddAnimatorParamaterIfExists(Animators[i],
                DelayBeforeUseAnimationParameter, AnimatorControllerParameterType.Bool,
                _animatorParameters[i]);

            MMAnimator.AddAnimatorParamaterIfExists(Animators[i],
                DelayBetweenUsesAnimationParameter, AnimatorControllerParameterType.Bool,
                _animatorParameters[i]);

            MMAnimator.AddAnimatorParamaterIfExists(Animators[i],
                StopAnimationParameter, AnimatorControllerParameterType.Bool,
                _animatorParameters[i]);

            MMAnimator.AddAnimatorParamaterIfExists(Animators[i],
                ReloadStartAnimationParameter, AnimatorControllerParameterType.Bool,
                _animatorParameters[i]);

            MMAnimator.AddAnimatorParamaterIfExists(Animators[i],
                ReloadStopAnimationParameter, AnimatorControllerParameterType.Bool,
                _animatorParameters[i]);
            
            MMAnimator.AddAnimatorParamaterIfExists(Animators[i],
                ReloadAnimationParameter, AnimatorControllerParameterType.Bool,
                _animatorParameters[i]);

            MMAnimator.AddAnimatorParamaterIfExists(Animators[i],
                SingleUseAnimationParameter, AnimatorControllerParameterType.Bool,
                _animatorParameters[i]);

            MMAnimator.AddAnimatorParamaterIfExists(Animators[i],
                UseAnimationParameter, AnimatorControllerParameterType.Bool,
                _animatorParameters[i]);
        }
    }

    /// <summary>
    /// This needs InitializeAnimatorParameters to have run first; otherwise _animatorParameters[i]
    /// is out of range and throws.
    /// </summary>
    public virtual void UpdateAnimator(Weapon.WeaponStates state, float aimAngle = 0f, float aimAngleRelative = 0)
    {
        for (int i = 0; i < Animators.Count; i++)
        {
            // Each state bool is true only for its own state, so a state change turns off the
            // previous bool in the same call.
            MMAnimator.UpdateAnimatorBool(Animators[i], IdleAnimationParameter, (state == Weapon.WeaponStates.WeaponIdle),
                _animatorParameters[i]);

            MMAnimator.UpdateAnimatorBool(Animators[i], StartAnimationParameter, (state == Weapon.WeaponStates.WeaponStart),
                _animatorParameters[i]);

            MMAnimator.UpdateAnimatorBool(Animators[i], DelayBeforeUseAnimationParameter, (state == Weapon.WeaponStates.WeaponDelayBeforeUse),
                _animatorParameters[i]);

            // Use stays true across the whole firing cycle; for example WeaponDelayBetweenUses
            // sets both Use and DelayBetweenUses true, while SingleUse stays true only during
            // WeaponUse.
            MMAnimator.UpdateAnimatorBool(Animators[i], UseAnimationParameter, 
                (state == Weapon.WeaponStates.WeaponDelayBeforeUse || 
                 state == Weapon.WeaponStates.WeaponUse || 
                 state == Weapon.WeaponStates.WeaponDelayBetweenUses),
                _animatorParameters[i]);

            MMAnimator.UpdateAnimatorBool(Animators[i], SingleUseAnimationParameter, 
                (state == Weapon.WeaponStates.WeaponUse ),
                _animatorParameters[i]);

            MMAnimator.UpdateAnimatorBool(Animators[i], DelayBetweenUsesAnimationParameter, (state == Weapon.WeaponStates.WeaponDelayBetweenUses),
                _animatorParameters[i]);

            MMAnimator.UpdateAnimatorBool(Animators[i], StopAnimationParameter, (state == Weapon.WeaponStates.WeaponStop),
                _animatorParameters[i]);

            MMAnimator.UpdateAnimatorBool(Animators[i], ReloadStartAnimationParameter, (state == Weapon.WeaponStates.WeaponReloadStart),
                _animatorParameters[i]);

            MMAnimator.UpdateAnimatorBool(Animators[i], ReloadAnimationParameter, (state == Weapon.WeaponStates.WeaponReload),
                _animatorParameters[i]);

            MMAnimator.UpdateAnimatorBool(Animators[i], ReloadStopAnimationParameter, (state == Weapon.WeaponStates.WeaponReloadStop),
                _animatorParameters[i]);

            // The angles are written on every call, so a caller that passes only the state resets
            // both angles to the default of 0.
            MMAnimator.UpdateAnimatorFloat(Animators[i], WeaponAngleAnimationParameter, aimAngle, 
                _animatorParameters[i]);

            MMAnimator.UpdateAnimatorFloat(Animators[i], WeaponAngleRelativeAnimationParameter, aimAngleRelative,
                _animatorParameters[i]);
        }
    }
}
