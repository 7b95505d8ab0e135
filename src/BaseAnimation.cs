/*
 * Abstract MonoBehaviour base that gives IAnimation implementations a settable Duration.
 */
using UnityEngine;

public abstract class BaseAnimation : MonoBehaviour, IAnimation
{
    public virtual float Duration { get; set; }

    public abstract void Pause();
    public abstract void Play();
    public abstract void Stop();
}
