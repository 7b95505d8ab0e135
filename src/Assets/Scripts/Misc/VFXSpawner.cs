/*
 * Spawns the assigned VFX prefab at this object's current position through the prefab's Spawn
 * method.
 */
using Misc.VFX;
using UnityEngine;

namespace Assets.Scripts.Misc
{
    public class VFXSpawner : MonoBehaviour
    {
        public VFXEffect VFXPrefab;

        public void Spawn()
        {
            VFXPrefab.Spawn(transform.position);
        }
    }
}
