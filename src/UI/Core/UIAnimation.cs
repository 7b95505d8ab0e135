using UnityEngine;

namespace UI.Core
{
    /// <summary>
    /// Base for the open and close animations of an element. The element asks for the in and out
    /// durations to time its transitions; both are zero unless a subclass says otherwise.
    /// </summary>
    public abstract class UIAnimation : MonoBehaviour
    {
        void Awake()
        {
            VAwake();
        }

        public void Trigger(UIAnimationTrigger trigger)
        {
            HandleTrigger(trigger);
        }

        /// <summary>
        /// Jumps the running animation to its end.
        /// </summary>
        public virtual void EndInstantly()
        {
        }

        public virtual float GetInDuration()
        {
            return 0;
        }

        public virtual float GetOutDuration()
        {
            return 0;
        }

        protected virtual void VAwake()
        {
        }

        protected abstract void HandleTrigger(UIAnimationTrigger trigger);
    }
}
