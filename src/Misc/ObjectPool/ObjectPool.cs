using System;
using System.Collections.Generic;
using UnityEngine;

namespace Misc.ObjectPool
{
    /// <summary>
    /// Clones made by the create function, kept inactive under root while free.
    /// </summary>
    public class ObjectPool
    {
        readonly Transform _root;
        readonly Func<IPoolObject> _create;
        readonly Stack<IPoolObject> _free = new Stack<IPoolObject>();
        readonly HashSet<IPoolObject> _spawned = new HashSet<IPoolObject>();

        public event Action<IPoolObject> OnWarm;

        public ObjectPool(Transform root, Func<IPoolObject> create)
        {
            _root = root;
            _create = create;
        }

        /// <summary>
        /// Adds one new inactive clone to the free ones.
        /// </summary>
        public void Warm()
        {
            IPoolObject clone = _create();
            clone.gameObject.SetActive(false);
            _free.Push(clone);
            OnWarm?.Invoke(clone);
        }

        /// <summary>
        /// Warms a clone first when none is free.
        /// </summary>
        public IPoolObject Spawn()
        {
            if (_free.Count == 0)
                Warm();

            IPoolObject clone = _free.Pop();
            _spawned.Add(clone);
            clone.gameObject.SetActive(true);
            return clone;
        }

        /// <summary>
        /// False, and nothing done, for a clone that is not out of this pool.
        /// </summary>
        public bool Release(IPoolObject clone)
        {
            if (!_spawned.Remove(clone))
                return false;

            clone.OnReturnToPool();
            clone.gameObject.SetActive(false);

            if (_root != null)
                clone.gameObject.transform.SetParent(_root);

            _free.Push(clone);
            return true;
        }
    }
}
