/*
 * What ObjectPool needs of a clone: its object and a release hook.
 */
using UnityEngine;

namespace Misc.ObjectPool
{
    public interface IPoolObject
    {
        GameObject gameObject { get; }

        /// <summary>
        /// ObjectPool.Release calls this before it deactivates the object.
        /// </summary>
        void OnReturnToPool();
    }
}
