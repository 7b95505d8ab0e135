/*
 * Generic owner of UI elements built from origin objects. Each element is stored under the string
 * GetKey returns for its origin. Add instantiates elementTemplate, parents it under elementsRoot,
 * assigns its Origin and records it. Remove and Clear destroy elements and drop their keys.
 * Subclasses supply GetKey and may override creation, destruction and filling.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public abstract class UIContainer<T, TOrigin> : MonoBehaviour where T : UIObject<TOrigin>
{
    private Dictionary<string, T> _elements = new Dictionary<string, T>();

    public T elementTemplate;

    public RectTransform elementsRoot;

    protected abstract string GetKey(TOrigin origin);

    public void Foreach(Action<T> action)
    {
        foreach (var item in _elements)
        {
            action(item.Value);
        }
    }

    protected virtual void Init( IEnumerable<TOrigin> origins)
    {
        foreach (var item in origins)
        {
            Add(item);
        }
    }

    protected virtual bool Contains(TOrigin origin)
    {
        return _elements.ContainsKey(GetKey(origin));
    }

    protected virtual T GetByOrigin(TOrigin origin)
    {
        // Throws KeyNotFoundException when no element has that origin's key.
        return _elements[GetKey(origin)];
    }

    public virtual Dictionary<string, T> GetAllItems()
    {
        // Returns the live map, so changes made by callers change the container's own record.
        return _elements;
    }

    protected virtual T Add(TOrigin origin)
    {
        // When the key already exists, Add creates nothing and returns null; Init with repeated
        // keys keeps only the first.
        if (_elements.ContainsKey(GetKey(origin)))
        {
            return null;
        }
        var instance = GetInstance(origin);
        // With worldPositionStays false, the template's local layout values are kept under the new
        // parent.
        instance.transform.SetParent(elementsRoot, false);
        instance.Origin = origin;
        _elements.Add(GetKey(origin), instance);
        return instance;
    }

    protected virtual T GetInstance(TOrigin origin)
    {
        GameObject instance = Instantiate(elementTemplate.gameObject);
        return instance.GetComponent<T>();
    }

    public virtual void Remove(T uiObject)
    {
        // The key is computed from the element's Origin as it is at this moment.
        _elements.Remove(GetKey(uiObject.Origin));
        DestroyInstance(uiObject);
    }

    protected virtual void Remove(TOrigin origin)
    {
        Remove(GetByOrigin(origin));
    }

    protected virtual void DestroyInstance(T uiObject)
    {
        Destroy(uiObject.gameObject);
    }

    protected virtual void Clear()
    {
        // Unity's Destroy takes effect at the end of the frame, so the objects still exist when
        // the map is cleared.
        DestroyAllInstances();
        _elements.Clear();
    }

    protected virtual void DestroyAllInstances()
    {
        // Every mapped element is destroyed; other children, such as elementsRoot or the template,
        // stay.
        foreach (var element in _elements.Values)
        {
            DestroyInstance(element);
        }
    }
}
