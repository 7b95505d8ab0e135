/*
 * Poolable UI base that stores an origin value, calls OnOriginSet whenever Origin is assigned, and
 * clears the value on Reset.
 */
using UnityEngine;

public class UIObject<T> : MonoBehaviour, IPoolableUIObject
{
    private T _origin;

    public T Origin
    {
        get { return _origin; }
        set
        {
            _origin = value;
            OnOriginSet();
        }
    }

    public void InitPool() {}

    public void Reset()
    {
        _origin = default(T);
    }

    protected virtual void OnOriginSet()
    {}
}
