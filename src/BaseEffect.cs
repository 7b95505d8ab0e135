/*
 * Base for pooled effects: it keeps the pool it came from, hides itself on pool entry and returns
 * itself to LastPool on Stop. As a memento originator it captures and restores world position and
 * rotation; ZPoolManager passes such a state to Pool.Pop. Destroy skips objects that Unity has
 * already destroyed.
 */
using GameEngine.Core.Memento;
using GameEngine.Core.ObjectPool;
using UnityEngine;

public class BaseEffect : MonoBehaviour, IPoolObject, IOriginator
{
    private bool _destroyed;

    /// <summary>
    /// Stop does nothing while this is null, and subclasses log an error instead of scheduling a
    /// return.
    /// </summary>
    public IPool LastPool { get; set; }

    public virtual void Play()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public virtual void Stop()
    {
        LastPool?.Push(this);
    }

    private void Awake()
    {
        _destroyed = false;
    }

    private void OnDestroy()
    {
        // Set during teardown so that a later Destroy call does not destroy the object a second
        // time.
        _destroyed = true;
    }

    public virtual void OnPoolEnter()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public virtual void OnPoolExit()
    {
    }

    public void Destroy()
    {
        if (!_destroyed) {
            Destroy(gameObject);
        }
    }

    public IMemento GetState()
    {
        return new Memento(this);
    }

    public void SetState(IMemento state)
    { 
        state.Restore(this);
    }

    /// <summary>
    /// Records world-space position and rotation only; scale and parent are not captured.
    /// </summary>
    public struct Memento : IMemento
    {
        public Vector3 position;
        public Quaternion rotation;

        public Memento(BaseEffect originator)
        {
            position = originator.transform.position;
            rotation = originator.transform.rotation;
        }

        public Memento(Transform transform)
        {
            position = transform.position;
            rotation = transform.rotation;
        }

        public Memento(Vector3 pos, Quaternion rot)
        {
            position = pos;
            rotation = rot;
        }

        public void Restore(IOriginator originator)
        {
            // The cast throws InvalidCastException if the originator is not a BaseEffect.
            var effect = (BaseEffect) originator;
            effect.transform.position = position;
            effect.transform.rotation = rotation;
        }
    }
}
