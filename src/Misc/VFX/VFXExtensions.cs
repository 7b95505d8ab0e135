using Misc.ObjectPool;
using UnityEngine;

namespace Misc.VFX
{
    /// <summary>
    /// Spawns and releases pooled copies of an effect prefab through the PoolManager.
    /// </summary>
    public static class VFXExtensions
    {
        /// <summary>
        /// Keeps the prefab's rotation.
        /// </summary>
        public static T Spawn<T>(this T prefab, Vector3 position) where T : VFXEffect
        {
            return prefab.Spawn(position, prefab.transform.rotation);
        }

        /// <summary>
        /// A copy with AutoReleaseAfterDelay set goes back to its pool after ReleaseDelay seconds.
        /// </summary>
        public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : VFXEffect
        {
            T vfx = PoolManager.Instance.Spawn(prefab, position, rotation);

            if (vfx.AutoReleaseAfterDelay)
                vfx.ReleaseAfterDelay();

            return vfx;
        }

        public static bool Release(this IPoolObject obj)
        {
            return PoolManager.Instance.Release(obj);
        }

        /// <summary>
        /// The wait runs on the effect itself, so it ends early when the effect is released and
        /// deactivated before the delay is over.
        /// </summary>
        public static Coroutine ReleaseAfterDelay(this VFXEffect vfx)
        {
            return vfx.After(vfx.ReleaseDelay, () => vfx.Release());
        }
    }
}
