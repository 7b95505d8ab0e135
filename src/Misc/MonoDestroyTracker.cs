/*
 * Raises OnRelease when this component is destroyed, then calls VOnDestroy. Subclasses add their
 * cleanup by overriding VOnDestroy instead of the private OnDestroy.
 */
using System;
using UnityEngine;
using Misc;

namespace Misc
{
    public abstract class MonoDestroyTracker : MonoBehaviour, IReleaseTracker
    {
        public event Action OnRelease;

        private void OnDestroy()
        {
            OnRelease?.Invoke();

            VOnDestroy();
        }

        protected virtual void VOnDestroy()
        {
        }
    }
}
