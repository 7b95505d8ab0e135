// Stand-in for the game engine (Unity): audio clips, sources and the mixer; nothing is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length; // seconds
        public bool UnloadAudioData() => true; // no sample data is held here
    }

    // A source plays its clip in real (unscaled) time; a clip that does not loop ends by itself.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, spatialBlend;
        public bool mute, loop;
        [NonSerialized] float _time;
        [field: NonSerialized] public bool isPlaying { get; private set; }

        public void Play() { _time = 0f; isPlaying = clip != null; }
        public void Stop() { isPlaying = false; _time = 0f; }

        void Update()
        {
            if (!isPlaying || clip == null) return;
            _time += Time.unscaledDeltaTime;
            if (_time < clip.length) return;
            if (loop) _time = clip.length > 0f ? _time % clip.length : 0f;
            else Stop();
        }
    }
}

namespace UnityEngine.Audio
{
    // Exposed parameters are stored as set; GetFloat is false for one never set.
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { _values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }
}
