/*
 * A pooled sound effect: Play activates the object and starts its AudioSource, and with _autoPush
 * set it schedules Stop after the clip's length; Stop returns the object to LastPool and stops the
 * audio. _waitPush blocks a second schedule while one is pending, and Stop clears it.
 */
using UnityEngine;

public class SoundEffect : BaseEffect
{
    [SerializeField] private AudioSource _audioSource;
    [SerializeField] private bool _autoPush;

    private bool _waitPush;

    private void Awake()
    {
        if (_audioSource == null)
        {
            _audioSource = GetComponent<AudioSource>();
        }
    }

    private void Start()
    {
        if (_autoPush)
        {
            PushOnFinish();
        }
    }

    public override void Play()
    {
        base.Play();
        _audioSource.Play();

        if (_autoPush)
        {
            PushOnFinish();
        }
    }

    public override void Stop()
    {
        base.Stop();
        _audioSource.Stop();
        _waitPush = false;
    }

    private void PushOnFinish()
    {
        // Start and Play can both call this; the flag keeps a single pending Stop.
        if (_waitPush)
        {
            return;
        }

        if (LastPool == null)
        {
            Debug.LogError("LastPool is null, can't push object back", gameObject);
            return;
        }

        // clip.length is in seconds at normal pitch, so a pitched AudioSource ends earlier or
        // later than the scheduled Stop.
        InvokeHelper.Invoke(Stop, _audioSource.clip.length);
        _waitPush = true;
    }
}
