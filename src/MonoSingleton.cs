using UnityEngine;

/// <summary>
/// One live component per type. Instance gives the live one, else one found in the scene, else a
/// new object with T. Init runs once from Awake after _instance is set, so Init may use Instance.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    protected static T _instance;

    public static bool HasInstance => _instance != null;

    public static T Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<T>();

            // AddComponent runs Awake at once, and Awake sets _instance.
            if (_instance == null)
                CreateInstance(false);

            return _instance;
        }
    }

    public static void CreateInstance(bool dontDestroyOnLoad)
    {
        var obj = new GameObject(typeof(T).Name);
        obj.AddComponent<T>();

        if (dontDestroyOnLoad)
            DontDestroyOnLoad(obj);
    }

    /// <summary>
    /// A second copy destroys its object and never runs Init.
    /// </summary>
    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _instance = (T)this;
        Init();
    }

    protected virtual void Init()
    {
    }

    protected virtual void OnDestroy()
    {
        if (_instance == this)
            _instance = null;
    }
}
