/*
 * Plays its Animation as a pooled effect: leaving the pool shows the object and restarts the clip,
 * and entering the pool stops the clip and hides the object. With _autoPush set, Start and each
 * pool exit schedule Stop after one clip length through InvokeHelper, and Stop pushes the object
 * back into LastPool.
 */
using UnityEngine;

public class AnimationEffect : BaseEffect
{
    [SerializeField] private Animation _animation;
    [SerializeField] [Range(0,1)] private float _spawnClipVolume = 1.0f;
    [SerializeField] private AudioClip _spawnClip;
    [SerializeField] private bool _autoPush;

    private void Awake()
    {
        if (_animation == null)
        {
            _animation = GetComponent<Animation>();
        }
    }

    private void Start()
    {
        if (_autoPush)
        {
            PushOnFinish();
        }
    }

    public override void OnPoolEnter()
    {
        _animation.Stop();
        gameObject.SetActive(false);
    }

    public override void OnPoolExit()
    {
        gameObject.SetActive(true);
        // Rewind before Play restarts the clip from its first frame on reuse.
        _animation.Rewind();
        _animation.Play();
        
        if (_autoPush)
        {
            PushOnFinish();
        }
    }

    private void PushOnFinish()
    {
        // Without a pool nothing is scheduled and the effect stays active.
        if (LastPool == null)
        {
            Debug.LogError("LastPool is null, can't push object back", gameObject);
            return;
        }

        InvokeHelper.Invoke(Stop, _animation.clip.length);
    }
}
