/*
 * Pooled visual effect. It keeps its particle system list in sync with its children in the editor
 * and lets callers show or hide special child parts and start, stop or restart all of its particle
 * systems. Returning to the pool re-shows every special part, and IVFX.Release is forwarded to its
 * pooling Release.
 */
using Core.Sound;
using Misc.ObjectPool;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Misc.VFX
{
    public class VFXEffect : MonoBehaviour, IPoolObject, IVFX
    {
        public bool AutoReleaseAfterDelay = true;
        public float ReleaseDelay = 2;
        public List<GameObject> SpecialParts;
        public List<ParticleSystem> ParticleSystems;
        public Animator[] Animators;
        public Renderer[] Renderers;
        public ParticleSystem[] SpecialPS;
        public AudioClip AudioClip;
        public bool Audio3D = true;
        Vector3 _initialScale;
        Quaternion _initialRotation;

        /// <summary>
        /// Records the local scale and rotation the effect had when it was created.
        /// </summary>
        void Awake()
        {
            _initialScale = transform.localScale;
            _initialRotation = transform.localRotation;
        }

        void OnValidate()
        {
            // This runs on every inspector change. It rebuilds the list from the active particle
            // systems on this object and its children, which overwrites manual edits to
            // ParticleSystems.
            ParticleSystems = GetComponentsInChildren<ParticleSystem>().ToList();
        }

        /// <summary>
        /// Re-enables every special part, undoing any SetSpecialPartActive calls, so the next spawn
        /// starts with all parts shown.
        /// </summary>
        public void OnReturnToPool()
        {
            foreach (GameObject obj in SpecialParts)
            {
                obj.gameObject.SetActive(true);
            }
        }

        public void SetSpecialPartActive(int index, bool active)
        {
            // Out-of-range indices, including negative ones, are ignored rather than throwing. For
            // example, index 3 with three parts does nothing.
            if (index < 0 || index >= SpecialParts.Count) return;

            SpecialParts[index].SetActive(active);
        }
        public void SetPlaying(bool active)
        {
            foreach (ParticleSystem effect in ParticleSystems)
            {
                effect.SetPlaying(active);
            }
        }

        public void Replay()
        {
            foreach (ParticleSystem effect in ParticleSystems)
            {
                // Each system is turned off and then on again, one system at a time.
                effect.SetPlaying(false);
                effect.SetPlaying(true);
            }
        }

        void IVFX.Release() => this.Release();

        void PlaySound()
        {
            SoundManager.Instance.PlaySound(AudioClip, transform.position, AudioGroup.FX, false, 1, Audio3D);
        }
    }
}
