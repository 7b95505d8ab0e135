/*
 * A pooled particle effect: leaving the pool activates the object and replays the particles with
 * their children, and entering the pool stops them and deactivates the object, logging rather than
 * throwing on failure. With _autoPush set, Start and each pool exit schedule Stop after the main
 * module's duration, which returns the object to LastPool; without it, the object goes back only
 * when something calls Stop.
 */
using UnityEngine;

public class ParticleEffect : BaseEffect
{
    [SerializeField] private ParticleSystem _particleSystem;
    [SerializeField][Range(0,1)] private float _spawnClipVolume = 1.0f;
    [SerializeField] private AudioClip _spawnClip;
    [SerializeField] private bool _autoPush;

    private void Awake()
    {
        if (_particleSystem == null)
        {
            _particleSystem = GetComponent<ParticleSystem>();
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
        // Play(true) restarts child systems as well as this one.
        _particleSystem.Play(true);

        if (_autoPush)
        {
            PushOnFinish();
        }
    }

    private void PushOnFinish()
    {
        if (LastPool == null)
        {
            Debug.LogError("LastPool is null, can't push object back", gameObject);
            return;
        }

        // main.duration is one emission cycle, so a looping system is returned after one cycle.
        InvokeHelper.Invoke(Stop, _particleSystem.main.duration);
    }
}
