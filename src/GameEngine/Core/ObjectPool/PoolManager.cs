/*
 * Maps names to pools, with one pool per prefab given to Init. Init must run before any other
 * call, because the dictionary is created only there.
 */
using System.Collections.Generic;
using UnityEngine;
using GameEngine.Core.Memento;

namespace GameEngine.Core.ObjectPool
{
    public class PoolManager
    {
        private Dictionary<string, Pool> _poolList;

        public void Init(GameObject[] pooled)
        {
            _poolList = new Dictionary<string, Pool>();

            for (int i = 0; i < pooled.Length; i++)
            {
                // Prefabs are keyed by name, so two prefabs with the same name make Add throw.
                _poolList.Add(pooled[i].name, new Pool(new PrefabCreator(pooled[i])));
            }
        }

        public void Clear()
        {
            foreach (var item in _poolList)
            {
                item.Value.Clear();
            }

            // After Clear, every Pop throws for a missing key and every Push destroys its item.
            _poolList.Clear();
        }

        public IPoolObject Pop(string group)
        {
            // Unlike Pool, this creates a new DummyMemento instead of using the shared Instance.
            return Pop(group, new DummyMemento());
        }

        public IPoolObject Pop(string group, IMemento state)
        {
            return _poolList[group].Pop(state);
        }

        public T Pop<T>(string group) where T : IPoolObject
        {
            return Pop<T>(group, new DummyMemento());
        }

        public T Pop<T>(string group, IMemento state) where T : IPoolObject
        {
            return _poolList[group].Pop<T>(state);
        }

        public void Push(string group, IPoolObject item)
        {
            if (_poolList.ContainsKey(group))
            {
                _poolList[group].Push(item);
            }
            else
            {
                // Items with no matching pool are destroyed, not kept.
                item.Destroy();
            }
        }
    }
}
