/*
 * Pre-creates pooled instances at startup from an inspector list of prefabs and counts, passing
 * each through PoolManager.Warm. In the editor, OnValidate clears any prefab that lacks an
 * IPoolObject component and logs an error.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Misc.ObjectPool
{
    public class PoolWarmer : Singleton<PoolWarmer>
    {
        [System.Serializable]
        public class WarmedObject
        {
            public GameObject Prefab;
            public int Count;
        }

        [SerializeField] List<WarmedObject> _warmedObjects;

        protected override void Init()
        {
            foreach (WarmedObject w in _warmedObjects)
            {
                // Empty entries are skipped, and so are prefabs without an IPoolObject component.
                if (w.Prefab == null) continue;

                IPoolObject obj = w.Prefab.GetComponent<IPoolObject>();

                if (obj != null)
                    PoolManager.Instance.Warm(obj, w.Count);
            }
        }

        void OnValidate()
        {
            // This runs on inspector edits, so an invalid prefab is caught as soon as it is
            // assigned.
            for (int i = 0; i < _warmedObjects.Count; i++)
            {
                WarmedObject obj = _warmedObjects[i];

                if (obj.Prefab == null)
                    continue;

                if (obj.Prefab.GetComponent<IPoolObject>() == null)
                {
                    // Clearing the field makes Init skip this entry instead of warming a prefab
                    // the pool cannot use.
                    _warmedObjects[i].Prefab = null;
                    Debug.LogError("[PoolWarmer] No IPoolObject on prefab!");
                }
            }
        }
    }
}
