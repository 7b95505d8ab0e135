// Stand-in for the platformer kit (Corgi Engine): the small tools of MoreMountains.Tools the game uses.
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Tools
{
    /// <summary>Holds a current state and the one before it.</summary>
    public class MMStateMachine<T> where T : struct, System.Enum
    {
        public T CurrentState { get; protected set; }
        public T PreviousState { get; protected set; }

        public MMStateMachine(T initial = default) { CurrentState = PreviousState = initial; }

        public virtual void ChangeState(T newState)
        {
            if (EqualityComparer<T>.Default.Equals(newState, CurrentState)) return;
            PreviousState = CurrentState;
            CurrentState = newState;
        }
    }

    /// <summary>Sets animator parameters only when the animator declares them.</summary>
    public static class MMAnimator
    {
        /// <summary>Adds the name to the list when the animator has a parameter of that name and type.</summary>
        public static void AddAnimatorParamaterIfExists(Animator animator, string parameterName,
            AnimatorControllerParameterType type, List<string> parameterList)
        {
            if (animator == null || string.IsNullOrEmpty(parameterName) || parameterList == null) return;
            foreach (AnimatorControllerParameter p in animator.parameters)
            {
                if (p.name == parameterName && p.type == type)
                {
                    if (!parameterList.Contains(parameterName)) parameterList.Add(parameterName);
                    return;
                }
            }
        }

        public static void UpdateAnimatorBool(Animator animator, string parameterName, bool value, List<string> parameterList)
        {
            if (animator != null && parameterList != null && parameterList.Contains(parameterName))
                animator.SetBool(parameterName, value);
        }

        public static void UpdateAnimatorFloat(Animator animator, string parameterName, float value, List<string> parameterList)
        {
            if (animator != null && parameterList != null && parameterList.Contains(parameterName))
                animator.SetFloat(parameterName, value);
        }

        public static void UpdateAnimatorInteger(Animator animator, string parameterName, int value, List<string> parameterList)
        {
            if (animator != null && parameterList != null && parameterList.Contains(parameterName))
                animator.SetInteger(parameterName, value);
        }

        /// <summary>By hash, with no list: sets the parameter as is.</summary>
        public static void UpdateAnimatorInteger(Animator animator, int parameter, int value)
        {
            if (animator != null) animator.SetInteger(parameter, value);
        }
    }

    public static class MMDebug
    {
        /// <summary>A 2D raycast; the colour and gizmo flag only matter for drawing, which the stand-in skips.</summary>
        public static RaycastHit2D RayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance,
            LayerMask mask, Color color, bool drawGizmo = false)
        {
            return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
        }
    }

    public static class Colors
    {
        public static readonly Color Magenta = new Color(1f, 0f, 1f, 1f);
    }

    /// <summary>Marks a field shown but not editable in the inspector.</summary>
    public class ReadOnlyAttribute : PropertyAttribute { }
}
