/*
 * Relays 2D trigger contacts with the Player-tagged object to UnityEvents wired in the inspector,
 * on enter, exit or both; the two public methods post the configured level or game event through
 * EventManager, so they can be hooked into those UnityEvents.
 */
using GameEngine.Events;
using UnityEngine;
using UnityEngine.Events;

public class Interactable : MonoBehaviour
{
    [Header("Main:")]
    [SerializeField] private TriggerType _triggerType;
    [SerializeField] private UnityEvent _unityEventsToTrigger;
    
    [Header("Events:")]
    [SerializeField] private LevelEvent _levelEvent;
    [SerializeField] private GameEvent _gameEvent;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (_triggerType is TriggerType.OnEnter or TriggerType.Both) Trigger(col);
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (_triggerType is TriggerType.OnExit or TriggerType.Both) Trigger(col);
    }

    private void Trigger(Collider2D col)
    {
        // Any other collider is ignored, so only the player fires the events.
        if (!col.gameObject.CompareTag("Player")) return;

        _unityEventsToTrigger.Invoke();
    }
    
    public void TriggerLevelEvent()
    {
        EventManager.TriggerEvent(_levelEvent);
    }

    public void TriggerGameEvent()
    {
        EventManager.TriggerEvent(_gameEvent);
    }


    public enum TriggerType
    {
        OnEnter,
        OnExit,
        Both
    }
}
