/*
 * Pool of copies of one UI component, parked inactive under a pool parent and handed out by Get.
 * Free items sit in _itemPool and handed-out ones in _activedPool. Get takes the last free item,
 * or makes an extra one when none are left. The Destroy methods deactivate and reset items and put
 * them back on the free list. When the pool parent is not the transform items are shown under,
 * items are reparented on every hand-out and return. Because this is a struct, copies of it share
 * the same two lists.
 */
using UnityEngine;
using System.Collections.Generic;

public struct UIPool<T> where T : Component, IPoolableUIObject
{
    private readonly List<T> _itemPool;
    private List<T> _activedPool;
    private readonly Transform _poolParent;

    private Transform _baseTransform;

    private readonly T _baseObject;
    private bool _needChangeParent;
    
    public UIPool(T baseObject, Transform baseParent, int startSize = 64, GameObject parentGameObjcet = null)
    {
        _baseTransform = baseParent;
        
        // Without parentGameObjcet, a new holder object is made under the main UI canvas and items
        // are always reparented. With one, reparenting is needed only when it is not baseParent
        // itself.
        if (parentGameObjcet == null)
        {
            _poolParent = new GameObject(baseObject.name + "_PoolParent").transform;
            // global:: is needed because inside this struct the name Get binds to its own Get
            // methods.
            _poolParent.SetParent(global::Get.MainUI.transform);
            _needChangeParent = true;
        }
        else
        {
            _needChangeParent = baseParent.GetInstanceID() != parentGameObjcet.transform.GetInstanceID();
            _poolParent = parentGameObjcet.transform;
        }

        _baseObject = baseObject;

        _itemPool = new List<T>(startSize);
        _activedPool = new List<T>();

        // startSize copies are made up front, all inactive and free.
        for (int i = 0; i < startSize; i++)
        {
            Instantiate();
        }
    }

    /// <summary>
    /// Same setup as the other constructor, but with async true no copies are made here. The free
    /// list stays empty until Instantiate is called or Get creates items.
    /// </summary>
    public UIPool(T baseObject, Transform baseParent, int startSize, GameObject parentGameObjcet, bool async)
    {
        _baseTransform = baseParent;
        
        if (parentGameObjcet == null)
        {
            _poolParent = new GameObject(baseObject.name + "_PoolParent").transform;
            _poolParent.SetParent(global::Get.MainUI.transform);
            _needChangeParent = true;
        }
        else
        {
            _needChangeParent = baseParent.GetInstanceID() != parentGameObjcet.transform.GetInstanceID();
            _poolParent = parentGameObjcet.transform;
        }

        _baseObject = baseObject;

        _itemPool = new List<T>(startSize);
        _activedPool = new List<T>();

        if (!async)
        {
            for (int i = 0; i < startSize; i++)
            {
                Instantiate();
            }
        }
    }
    
    /// <summary>
    /// Each copy is parked inactive under the pool parent with unit scale and gets InitPool. With
    /// notAddToPool true it skips the free list, which Get uses for an item it hands out at once.
    /// </summary>
    public T Instantiate(bool notAddToPool = false)
    {
        var newItem = Object.Instantiate(_baseObject);
        newItem.transform.SetParent(_poolParent);
        newItem.gameObject.SetActive(false);
        newItem.transform.localScale = Vector3.one;
        
        if(!notAddToPool)
            _itemPool.Add(newItem);
        
        newItem.InitPool();
        return newItem;
    }

    /// <summary>
    /// Hands items out under the baseParent given to the constructor.
    /// </summary>
    public T Get(bool createWhenNoneLeft = true)
    {
        return Get(_baseTransform, createWhenNoneLeft);
    }
    
    public T Get(Transform transform, bool createWhenNoneLeft = true)
    {
        // A default-constructed struct has no lists, so Get logs and returns null.
        if (_itemPool == null)
        {
            Debug.LogError("Error: pool not created!");
            return null;
        }

        if (_itemPool.Count > 0)
        {
            // Taking from the end makes removal from the list cheap.
            var lastPoolObject = _itemPool[_itemPool.Count - 1];

            if (_needChangeParent)
            {
                lastPoolObject.gameObject.transform.SetParent(transform);
            }
            
            lastPoolObject.gameObject.SetActive(true);
            _itemPool.RemoveAt(_itemPool.Count - 1);
            _activedPool.Add(lastPoolObject);
            // Unit scale and zero local z are set again after reparenting, because SetParent keeps
            // the world transform by default, which can leave scale and depth off under the new
            // parent.
            lastPoolObject.gameObject.transform.localScale = Vector3.one;

            var lastLocalPosition = lastPoolObject.gameObject.transform.localPosition;
            lastLocalPosition.z = 0;
            lastPoolObject.gameObject.transform.localPosition = lastLocalPosition;

            return lastPoolObject;
        }

        // With createWhenNoneLeft false, an empty pool gives null.
        if (!createWhenNoneLeft)
            return null;
        
        // The extra item is tracked only as active. Returning it later puts it on the free list,
        // so the pool grows by one.
        var newPoolObject = Instantiate(true);
        _activedPool.Add(newPoolObject);

        if (_needChangeParent)
        {
            newPoolObject.gameObject.transform.SetParent(transform);
        }
        
        newPoolObject.gameObject.SetActive(true);
        newPoolObject.gameObject.transform.localScale = Vector3.one;
        var newLocalPosition = newPoolObject.gameObject.transform.localPosition;
        newLocalPosition.z = 0;
        newPoolObject.gameObject.transform.localPosition = newLocalPosition;
		
        return newPoolObject;
    }

    /// <summary>
    /// A null item is ignored. Reset runs only after the item is back on the free list.
    /// </summary>
    public void Destroy(T item)
    {
        if (item == null)
        {
            return;
        }
        
        if (_needChangeParent)
        {
            item.transform.SetParent(_poolParent);
            item.transform.localScale = Vector3.one;
        }
        
        item.gameObject.SetActive(false);
        _itemPool.Add(item);
        _activedPool.Remove(item);
        item.Reset();
    }

    /// <summary>
    /// Returns only the active item whose own GameObject belongs to the given transform, matched by
    /// instance ID.
    /// </summary>
    public void DestroyAll(Transform transform)
    {
        if (_itemPool == null || _activedPool == null)
        {
            return;
        }
        
        // Walking backwards lets RemoveAt drop items without skipping the next one.
        for (int i = _activedPool.Count - 1; i >= 0; i--)
        {
            var poolItem = _activedPool[i];
            if (poolItem.gameObject.GetInstanceID() == transform.gameObject.GetInstanceID())
            {
                if (_needChangeParent)
                {
                    poolItem.transform.localScale = Vector3.one;
                    poolItem.transform.SetParent(_poolParent);
                }

                poolItem.gameObject.SetActive(false);
                poolItem.Reset();
                _itemPool.Add(poolItem);
                _activedPool.RemoveAt(i);
            }
        }
    }
    
    public void DestroyAllFrom(Transform transform)
    {
        if (_itemPool == null || _activedPool == null)
        {
            return;
        }

        var transformId = transform.gameObject.GetInstanceID();
        for (int i = _activedPool.Count - 1; i >= 0; i--)
        {
            var poolItem = _activedPool[i];
            if (poolItem.gameObject.transform.parent.GetInstanceID() == transformId)
            {
                if (_needChangeParent)
                {
                    poolItem.transform.localScale = Vector3.one;
                    poolItem.transform.SetParent(_poolParent);
                }

                poolItem.gameObject.SetActive(false);
                poolItem.Reset();
                _itemPool.Add(poolItem);
                _activedPool.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Returns every active item to the free list, walking backwards for the same reason as above.
    /// </summary>
    public void DestroyAll()
    {
        if (_itemPool == null || _activedPool == null)
        {
            return;
        }
        
        for (int i = _activedPool.Count - 1; i >= 0; i--)
        {
            var poolItem = _activedPool[i];
            if (_needChangeParent)
            {
                poolItem.transform.localScale = Vector3.one;
                poolItem.transform.SetParent(_poolParent);
            }
            
            poolItem.gameObject.SetActive(false);
            poolItem.Reset();
            _itemPool.Add(poolItem);
            _activedPool.RemoveAt(i);
        }
    }

    /// <summary>
    /// Returns the pool's own list, not a copy, so changes a caller makes to it change which items
    /// the pool treats as active.
    /// </summary>
    public List<T> GetActived()
    {
        if (_activedPool == null)
        {
            _activedPool = new List<T>();
        }
        
        return _activedPool;
    }
}
