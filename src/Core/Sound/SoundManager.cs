using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Core.Sound
{
    /// <summary>
    /// Plays clips on pooled audio sources, one group per source. A muted group mutes its playing
    /// sources and every sound it plays until unmuted.
    /// </summary>
    public class SoundManager : MonoSingleton<SoundManager>
    {
        public AudioMixer Mixer;

        private readonly HashSet<AudioGroup> _mutedGroups = new HashSet<AudioGroup>();
        private readonly List<AudioSource> _sources = new List<AudioSource>();
        private readonly Dictionary<AudioSource, AudioGroup> _sourceGroups = new Dictionary<AudioSource, AudioGroup>();

        /// <summary>
        /// The mixer's exposed "MasterVolume" parameter, in decibels.
        /// </summary>
        public float MasterVolume
        {
            get
            {
                Mixer.GetFloat("MasterVolume", out float value);
                return value;
            }
            set => Mixer.SetFloat("MasterVolume", value);
        }

        protected override void Init()
        {
            base.Init();
            DontDestroyOnLoad(gameObject);
        }

        public void ToggleMute(AudioGroup group, bool mute)
        {
            if (mute)
                _mutedGroups.Add(group);
            else
                _mutedGroups.Remove(group);

            foreach (var source in _sources)
            {
                if (_sourceGroups[source] == group)
                    source.mute = mute;
            }
        }

        /// <summary>
        /// Reuses a source that has finished playing, else adds one. A null clip plays nothing.
        /// </summary>
        public AudioSource PlaySound(AudioClip clip, Vector3 position, AudioGroup group, bool loop = false, float volume = 1, bool is3D = false)
        {
            if (clip == null)
                return null;

            AudioSource source = _sources.Find(s => s != null && !s.isPlaying);
            if (source == null)
            {
                source = new GameObject("Sound").AddComponent<AudioSource>();
                source.transform.SetParent(transform);
                _sources.Add(source);
            }

            _sourceGroups[source] = group;
            source.transform.position = position;
            source.clip = clip;
            source.loop = loop;
            source.volume = volume;
            source.spatialBlend = is3D ? 1 : 0;
            source.mute = _mutedGroups.Contains(group);
            source.Play();
            return source;
        }
    }
}
