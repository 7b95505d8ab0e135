// Stand-in for the game engine (Unity): UnityEngine.Video. The player counts engine time and reports the clip's end; nothing is decoded.
using System;

namespace UnityEngine.Video
{
    // Loaded through Resources as a placeholder; its JSON gives these fields.
    public class VideoClip : Object
    {
        public uint width, height;
        public double length; // seconds
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        public VideoClip clip;
        public RenderTexture targetTexture;
        [NonSerialized] double _time;
        [field: NonSerialized] public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return; // nothing to play
            isPlaying = true;
        }
        public void Pause() => isPlaying = false; // keeps the time reached
        public void Stop() { isPlaying = false; _time = 0; }

        void Update()
        {
            if (!isPlaying || clip == null) return;
            _time += Time.deltaTime;
            if (_time < clip.length) return;
            isPlaying = false; _time = 0;
            loopPointReached?.Invoke(this);
        }
    }
}
