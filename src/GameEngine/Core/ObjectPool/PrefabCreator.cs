/*
 * Clones a prefab and returns the clone's IPoolObject component.
 */
using UnityEngine;

namespace GameEngine.Core.ObjectPool
{
    public class PrefabCreator : ICreator
    {
        private GameObject _prototype;

        public PrefabCreator(GameObject prototype)
        {
            _prototype = prototype;
        }

        public IPoolObject Create()
        {
            var gameObject = Object.Instantiate(_prototype);
            // The name is reset from Unity's "(Clone)" form so that it matches the pool key.
            gameObject.name = _prototype.name;
            return gameObject.GetComponent<IPoolObject>();
        }
    }
}
