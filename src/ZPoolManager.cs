/*
 * A singleton registry that maps prefabs to object pools: pools for the inspector list are built
 * at init, and pools for other prefabs are created on first request. GetPoolAndPop pops an object
 * from the prefab's pool and passes a memento state to Pop, such as a BaseEffect's position and
 * rotation. Clear empties every pool and then forgets them.
 */
using System.Collections.Generic;
using GameEngine.Core.ObjectPool;
using UnityEngine;
using GameEngine.Core.Memento;

public class ZPoolManager : MonoSingleton<ZPoolManager>
{
    public GameObject[] pooled;

    private Dictionary<GameObject, Pool> _poolList;

    protected override void Init()
    {
        _poolList = new Dictionary<GameObject, Pool>();
        for (int i = 0; i < pooled.Length; i++)
        {
            var pool = new Pool(new PrefabCreator(pooled[i]));
            // Dictionary.Add throws ArgumentException if the same prefab appears twice in pooled.
            _poolList.Add(pooled[i], pool);
        }
    }

    public Pool GetPool(GameObject prototype)
    {
        // Prefabs are keyed by object reference, so a scene instance and its source prefab get
        // separate pools.
        if (_poolList.ContainsKey(prototype))
        {
            return _poolList[prototype];
        }

        var pool = new Pool(new PrefabCreator(prototype));
        _poolList.Add(prototype, pool);
        return pool;
    }

    public T GetPoolAndPop<T>(GameObject prototype, IMemento state) where T : IPoolObject
    {
        var pool = GetPool(prototype);
        if (pool != null)
        {
            return pool.Pop<T>(state);
        }

        return default(T);
    }

    public void Clear()
    {
        foreach (var entry in _poolList)
        {
            entry.Value.Clear();
        }

        // After Clear, GetPool creates new pools on demand, including for the prefabs listed in
        // the inspector.
        _poolList.Clear();
    }
}
