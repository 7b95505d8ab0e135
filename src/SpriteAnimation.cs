/*
 * Plays a sprite array on the object's SpriteRenderer by time. Elapsed time, scaled by _speed, is
 * turned into a frame index at _fps and wrapped by the frame count. A non-looping play stops once
 * elapsed reaches duration and raises OnPlayEnd. The State value gates Update, and Pause and
 * UnPause only switch between Playing and Paused.
 */
using System;
using UnityEngine;

public class SpriteAnimation : MonoBehaviour
{
    [SerializeField] private bool _autoPlay;
    [SerializeField] private bool _loop;
    [SerializeField] private int _fps = 30;
    [SerializeField] float duration = 1;
    [SerializeField] private float _speed = 1;
    [SerializeField] private Sprite[] _sprites;

    private SpriteRenderer _sr;
    private int _frameNum;
    private int _frameCount;
    private float _elapsed;
    private State _state;

    public event Action OnPlayEnd;

    void Start()
    {
        _sr = GetComponent<SpriteRenderer>();
        _frameCount = _sprites.Length;
        _state = State.Stoped;
        if (_autoPlay)
            Play();
    }

    void Update()
    {

        // A zero speed freezes the frame without leaving the Playing state.
        if (_state == State.Playing && _speed != 0)
        {
            _elapsed += Time.deltaTime * _speed;
            // With _fps 30 and 10 sprites, elapsed 0.5 gives frame 15 % 10 = 5.
            SetSprite((int)(_elapsed * _fps) % _frameCount);

            // duration, not the frame count, decides when a non-looping play ends, so frames keep
            // cycling if duration is longer than one pass.
            if (!_loop && _elapsed >= duration)
            {
                Stop();
                OnPlayEnd?.Invoke();
            }
        }
    }

    public void SetSprite(int frame)
    {
        // The clamp keeps direct calls in range, and the change check skips reassigning the sprite
        // already shown.
        frame = Mathf.Clamp(frame, 0, _frameCount - 1);
        if (frame != _frameNum)
        {
            _frameNum = frame;
            _sr.sprite = _sprites[_frameNum];
        }
    }

    public void Play()
    {
        _state = State.Playing;
    }

    public void Pause()
    {
        if (_state == State.Playing)
            _state = State.Paused;
    }

    public void UnPause()
    {
        if (_state == State.Paused)
            _state = State.Playing;
    }

    public void Stop()
    {
        _state = State.Stoped;
        // No frame is shown yet, so the next Play sets frame 0 again.
        _frameNum = -1;
        _elapsed = 0;
    }

    public void SetSpeed(float value)
    {
        _speed = value;
    }

    public enum State
    {
        Stoped,
        Playing,
        Paused
    }
}
