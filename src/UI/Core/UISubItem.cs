/*
 * Base for pooled child items bound to an origin of type T. SetOrigin stores the origin and calls
 * HandleNewOrigin. Awake runs VAwake first, then HandleNewOrigin if an origin is already assigned,
 * for example one serialized on the prefab. The pool's spawn and return callbacks forward to the V
 * hooks.
 */
using Misc;
using Misc.ObjectPool;
using UnityEngine;

namespace UI.Core
{
    public class UISubItem<T> : MonoDestroyTracker, IPoolObject, IMonoBehaviour
    {
        public T Origin;

        void Awake()
        {
            // VAwake runs first so subclasses can set up references before handling the origin.
            VAwake();
            if (Origin != null)
                HandleNewOrigin();
        }

        public void SetOrigin(T origin)
        {
            Origin = origin;
            HandleNewOrigin();
        }

        public void OnSpawnFromPool()
        {
            VOnSpawnFromPool();
        }

        public void OnReturnToPool()
        {
            VOnReturnToPool();
        }

        protected virtual void HandleNewOrigin()
        {
        }

        protected virtual void VOnSpawnFromPool()
        {
        }
        
        protected virtual void VOnReturnToPool()
        {
        }
        
        protected virtual void VAwake()
        {
        }
    }
}
