using UnityEngine;

/// <summary>
/// Base for UI views bound to a source object; every assignment runs OnOriginSet, even for the same
/// value.
/// </summary>
public class UIObject<T> : MonoBehaviour
{
    public T Origin
    {
        get => _origin;
        set
        {
            _origin = value;
            OnOriginSet();
        }
    }

    private T _origin;

    protected virtual void OnOriginSet()
    {
    }
}
