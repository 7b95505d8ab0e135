/*
 * A pooled particle effect that always schedules its own return: Start and every pool exit call
 * Stop after the main module's duration, and Stop pushes the object back into LastPool. Entering
 * the pool stops the particles and their children and then deactivates the object; an exception
 * there is only logged.
 */
using UnityEngine;

public class AutoPushParticleEffect : BaseEffect
{
    [SerializeField] private ParticleSystem _particleSystem;
    [SerializeField] [Range(0,1)] private float _spawnClipVolume = 1.0f;
    [SerializeField] private AudioClip _spawnClip;

    private void Awake()
    {
        if (_particleSystem == null)
        {
            _particleSystem = GetComponent<ParticleSystem>();
        }
    }

    private void Start()
    {
        PushOnFinish();
    }

    public override void OnPoolEnter()
    {
        try
        {
            _particleSystem.Stop(true);
            gameObject.SetActive(false);
        }
        catch
        {
            Debug.Log("Exception Particle!", gameObject);
        }
    }

    public override void OnPoolExit()
    {
        gameObject.SetActive(true);
        // Play(true) also restarts every child particle system.
        _particleSystem.Play(true);

        PushOnFinish();
    }

    private void PushOnFinish()
    {
        if (LastPool == null)
        {
            Debug.LogError("LastPool is null, can't push object back", gameObject);
            return;
        }

        // The delay is main.duration, one emission cycle, so a looping system is still returned
        // after one cycle.
        InvokeHelper.Invoke(Stop, _particleSystem.main.duration);
    }
}
