using UnityEngine;

/// <summary>
/// Родительский. Контейнер с пулом (что бы снизить потребление памяти и не уничтожать объекты а реиспользовать).
/// </summary>
/// <typeparam name="T">Тип класса контейнера. T((TOrigin)) - класс контейнера</typeparam>
/// <typeparam name="TOrigin">Тип прототипа UIObject</typeparam>
public abstract class UIContainerWithPool<T, TOrigin> : UIContainer<T, TOrigin>
        where T : UIObject<TOrigin>, IPoolableUIObject
{
    public int initialPoolSize;
    public GameObject poolContainer;

    private UIPool<T> _elementsPool;

    /// <summary>
    /// Must be called before any element is taken or removed, because the pool is only created
    /// here.
    /// </summary>
    public void Init()
    {
        _elementsPool = new UIPool<T>(elementTemplate, elementsRoot, initialPoolSize, poolContainer);
    }


    protected override T GetInstance(TOrigin origin)
    {
        return _elementsPool.Get(true);
    }

    protected override void DestroyInstance(T uiObject)
    {
        _elementsPool.Destroy(uiObject);
    }

    protected override void DestroyAllInstances()
    {
        _elementsPool.DestroyAll();
    }
}
