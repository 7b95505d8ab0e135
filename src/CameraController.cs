/*
 * Singleton that controls a Cinemachine virtual camera: its follow target, its confiner bounds and
 * a carpet sprite faded with DOTween. Of the three event types it implements, it registers only
 * for LevelEvent, subscribing in OnEnable and unsubscribing in OnDisable. A player-death level
 * event disables the virtual camera. SetCarpet keeps a single carpet tween at a time.
 */
using Cinemachine;
using DG.Tweening;
using GameEngine.Events;
using UnityEngine;

public class CameraController : MonoSingleton<CameraController>, EventListener<CameraEffectEvent>, EventListener<CameraMovementEvent>, EventListener<LevelEvent>
{
    [SerializeField] private CinemachineVirtualCamera vCam;
    [SerializeField] private SpriteRenderer _carpet;
    
    public CinemachineBrain CameraBrain;
    public CameraShakeCaller Shake;

    private Tween _carpetTween;
    private bool _carpetActive;


    public void SetCameraBounds(CompositeCollider2D col)
    {
        // This expects the virtual camera object to carry a CinemachineConfiner; the confiner is
        // enabled only once its shape is assigned.
        var bounds = vCam.GetComponent<CinemachineConfiner>();
        bounds.m_BoundingShape2D = col;
        bounds.enabled = true;
    }

    private void OnEnable()
    {
        EventRegister.EventStartListening<LevelEvent>(this);
    }

    private void OnDisable()
    {
        EventRegister.EventStopListening<LevelEvent>(this);
    }

    public void OnEvent(CameraMovementEvent evt)
    {
    }

    public void OnEvent(CameraEffectEvent evt)
    {
    }

    public void OnEvent(LevelEvent evt)
    {
        if (evt.EventType == LevelEvent.EventTypes.PlayerDeath)
        {
            vCam.enabled = false;
        }
    }

    public void SetTarget(Transform target)
    {
        vCam.Follow = target;
    }
    
    public void SetCarpet(bool active, float delay = 0f)
    {
        // A repeated request for the current state returns early, so a running fade is not
        // restarted. Because the flag starts false, a first SetCarpet(false) does nothing.
        if (_carpetActive == active)
            return;

        _carpetActive = active;

        // Killing the previous tween stops a fade-in and a fade-out from competing over the same
        // alpha.
        if (_carpetTween != null && _carpetTween.IsActive())
        {
            _carpetTween.Kill();
        }
            
        if (active)
        {
            // Fades in to 0.6 alpha over 3 seconds; fading out to 0 takes 1 second.
            _carpetTween = _carpet.DOFade(0.6f, 3f).SetAutoKill();
        }
        else
        {
            _carpetTween = _carpet.DOFade(0f, 1f).SetAutoKill();
        }
        
        if (delay > 0f)
        {
            // The delay is set right after the tween is created.
            _carpetTween.SetDelay(delay);
        }
    }
}
