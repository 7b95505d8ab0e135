/*
 * Plays a video clip from Resources into a RawImage through a temporary render texture and reports
 * how playback ended. OpenVideoClip loads the clip, sizes the texture to it and queues one-shot
 * end and error handlers. These call the caller's callback (false for a normal end, true for an
 * error), close the dialogue, detach the clip and release the texture. PlayVideo and SkipVideo do
 * nothing until a clip has been opened successfully; skipping stops playback and takes the normal
 * end path.
 */
using System;
using System.IO;
using TMPro;
using UI.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace UI.Content.Dialogues
{
    public class UIVideoDialogue : UIBaseDialogue
    {
        [SerializeField] private VideoPlayer _videoPlayer;
        [SerializeField] private RawImage _videoDestImage;
        [SerializeField] private TMP_Text _videoTimeText;
        
        [SerializeField] private Button _playButton;
        [SerializeField] private Button _skipButton;

        /// <summary>
        /// Set only after OpenVideoClip has loaded a clip and queued its handlers; PlayVideo and
        /// SkipVideo check it first.
        /// </summary>
        private bool isVideoClipReady = false;

        private Action _onVideoEnd;

        private Action<string> _onVideoError;

        private Action _onPlayVideo;

        private Action<bool> _finishCallback;

        private RenderTexture _rt;
        
        protected override void VAwake()
        {
            base.VAwake();
            _playButton.onClick.AddListener(PlayVideo);
            // Both buttons start hidden; PlayVideo and PauseVideo decide when they show.
            _playButton.gameObject.SetActive(false);
            _skipButton.onClick.AddListener(SkipVideo);
            _skipButton.gameObject.SetActive(false);
            // loopPointReached signals the end of playback and errorReceived a player error; both
            // feed the one-shot handlers.
            _videoPlayer.loopPointReached += VideoPlayEndHandler;
            _videoPlayer.errorReceived += VideoErrorHandler;
        }
        
        private void VideoPlayEndHandler(VideoPlayer vp)
        {
            Debug.Log("[VideoPlayer.EndPlaying]");
            
            _onVideoEnd?.Invoke();
            _onVideoEnd = null;
            // The error callback is cleared too, so a later error never runs this clip's finish
            // path again.
            _onVideoError = null;
        }

        private void VideoErrorHandler(VideoPlayer vp, string msg)
        {
            Debug.LogErrorFormat("[VideoPlayer.Error] {0}", msg);
            _onVideoError?.Invoke(msg);
            _onVideoError = null;
            // The end handler is dropped too, so an error never also runs the normal finish.
            _onVideoEnd = null;
        }

        public void PlayVideo()
        {
            // Parameterless overload used by the play button; it never shows the skip button.
            PlayVideo(false);
        }
        
        public void PlayVideo(bool canSkip)
        {
            if(!isVideoClipReady)
                return;
            
            _playButton.gameObject.SetActive(false);
            _skipButton.gameObject.SetActive(canSkip);
            _videoPlayer.Play();
            _onPlayVideo?.Invoke();
            _onPlayVideo = null;
        }

        public void SkipVideo()
        {
            if (!isVideoClipReady)
                return;

            _playButton.gameObject.SetActive(false);
            _skipButton.gameObject.SetActive(false);
            _videoPlayer.Stop();
            // Runs the end handler directly, so the caller's callback gets false, just as for a
            // clip that played to the end.
            VideoPlayEndHandler(_videoPlayer);
        }

        public void OpenVideoClip(string clipName, bool autoPlay = true, bool canSkip = false, Action<bool> finishCallback = null)
        {
            isVideoClipReady = false;
            
            if (string.IsNullOrEmpty(clipName))
            {
                Debug.LogError("Not found video clip " + clipName);
            }
            
            RenderTexture rt = null;
            try
            {
                // Only the file name is used: "Intro.mp4" and "Clips/Intro" both load
                // "Video/Intro".
                VideoClip clip = Resources.Load<VideoClip>("Video/" + Path.GetFileNameWithoutExtension(clipName));
                
                rt = RenderTexture.GetTemporary((int)clip.width, (int)clip.height);

                _videoDestImage.texture =
                    _videoPlayer.targetTexture = rt;

                _videoPlayer.clip = clip;
            }
            catch (Exception e)
            {
                // A load failure, such as a clip that is not found and so has no size, reports
                // true, closes the dialogue and releases any texture without marking the clip
                // ready.
                Debug.LogException(e);
                finishCallback?.Invoke(true);
                Close();
                if (rt != null)
                    RenderTexture.ReleaseTemporary(rt);
                return;
            }

            // Handlers are added with +=, and each one captures its own rt so that it releases the
            // texture made for this call.
            _onVideoError += msg =>
            {
                finishCallback?.Invoke(true);
                Close();
                _videoPlayer.clip = null;
                if (rt != null)
                    RenderTexture.ReleaseTemporary(rt);
            };

            _onVideoEnd += () =>
            {
                finishCallback?.Invoke(false);
                Close();
                _videoPlayer.clip = null;
                if (rt != null)
                    RenderTexture.ReleaseTemporary(rt);
            };

            isVideoClipReady = true;

            if (autoPlay)
                PlayVideo(canSkip);
        }

        private void PauseVideo()
        {
            _videoPlayer.Pause();
            _playButton.gameObject.SetActive(true);
        }

        private void ShowVideoTime()
        {
           
        }
    }
}
