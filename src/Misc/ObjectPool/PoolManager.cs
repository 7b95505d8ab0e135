/*
 * Central object pool keyed by prefab. Spawn and Warm create a pool the first time a prefab is
 * seen. Clones reported through a pool's OnWarm event are recorded against that pool so Release
 * can route them back. Per-clone release handlers run once, before the clone returns to its pool,
 * and OnAfterRelease fires afterwards. Init keeps the manager and the pool root alive across scene
 * loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Misc.ObjectPool
{
    public class PoolManager : Singleton<PoolManager>
    {
        /// <summary>
        /// Maps each prefab reference to its own pool, so two different prefabs never share a pool.
        /// </summary>
        Dictionary<IPoolObject, ObjectPool> _poolLookup = new Dictionary<IPoolObject, ObjectPool>();
        /// <summary>
        /// Maps each clone back to the pool that produced it. Release rejects any object missing
        /// from this map.
        /// </summary>
        Dictionary<IPoolObject, ObjectPool> _cloneLookup = new Dictionary<IPoolObject, ObjectPool>();
        /// <summary>
        /// Per-clone callbacks. The entry is removed once they run, so handlers fire for a single
        /// release and must be added again after a later spawn.
        /// </summary>
        Dictionary<IPoolObject, List<Action<IPoolObject>>> _onReleaseEvents = new Dictionary<IPoolObject, List<Action<IPoolObject>>>();

        public Transform Root;
        public event Action<IPoolObject> OnAfterRelease;

        protected override void Init()
        {
            base.Init();

            DontDestroyOnLoad(gameObject);

            if (Root == null)
            {
                // The root is created only when none is assigned. It is also kept across scene
                // loads, so pooled objects parented to it survive scene changes.
                Root = new GameObject("[PoolRoot]").transform;
                DontDestroyOnLoad(Root);
            }
        }

        public void Warm(IPoolObject prefab, int count = 1)
        {
            // Reuses the prefab's pool or creates one. A count of 0 or less creates the pool but
            // warms nothing.
            ObjectPool pool = _poolLookup.ContainsKey(prefab) == false
                ? CreatePoolForPrefab(prefab)
                : _poolLookup[prefab];

            for (int i = 0; i < count; i++)
            {
                pool.Warm();
            }
        }

        public T Spawn<T>(T prefab) where T : IPoolObject
        {
            var pool = _poolLookup.ContainsKey(prefab) == false
                ? CreatePoolForPrefab(prefab)
                : _poolLookup[prefab];

            return (T)pool.Spawn();
        }

        public T Spawn<T>(T prefab, Vector3 pos, Quaternion rotation) where T : IPoolObject
        {
            // Position and rotation are applied only after the pool hands the object back.
            T obj = this.Spawn(prefab);
            obj.gameObject.transform.position = pos;
            obj.gameObject.transform.rotation = rotation;
            return obj;
        }

        public bool Release(IPoolObject clone)
        {
            // Objects that this manager never registered get a warning and a false result, and no
            // handlers run.
            if (_cloneLookup.ContainsKey(clone) == false)
            {
                Debug.LogWarning("No pool found for clone: " + clone.gameObject.name);

                return false;
            }

            if (_onReleaseEvents.ContainsKey(clone))
            {
                // Handlers run while the object is still in its spawned state, before the pool
                // takes it back.
                foreach (Action<IPoolObject> action in _onReleaseEvents[clone])
                {
                    action(clone);
                }

                // Removing the entry means the next use of this reused instance starts with no
                // handlers.
                _onReleaseEvents.Remove(clone);
            }

            // The pool's own Release result is what the caller receives.
            var release = _cloneLookup[clone].Release(clone);
            OnAfterRelease?.Invoke(clone);

            return release;
        }

        public void AddReleaseHandler(IPoolObject obj, Action<IPoolObject> action)
        {
            // Handlers for one object run in the order they were added.
            if (_onReleaseEvents.ContainsKey(obj) == false)
                _onReleaseEvents.Add(obj, new List<Action<IPoolObject>>());

            _onReleaseEvents[obj].Add(action);
        }

        IPoolObject InstantiateFromPrefab(IPoolObject prefab)
        {
            GameObject resultObj = Instantiator.Instantiate(prefab.gameObject);

            // With a Root present, clones are grouped under it.
            if (Root != null)
                resultObj.transform.SetParent(Root);

            return resultObj.GetComponent<IPoolObject>();
        }

        ObjectPool CreatePoolForPrefab(IPoolObject prefab)
        {
            // The factory closure captures this prefab, so each pool instantiates copies of the
            // prefab it was created for.
            var pool = new ObjectPool(Root, () => InstantiateFromPrefab(prefab));
            // Registers every clone the pool warms so that Release can find its pool.
            pool.OnWarm += (clone) => _cloneLookup.Add(clone, pool);
            _poolLookup.Add(prefab, pool);

            return pool;
        }
    }
}
