/*
 * Indexes the assigned objects by name so animator state behaviours can find them; GetObject
 * returns null for an unknown key.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimatorObjectsContainer : MonoBehaviour
{
    [SerializeField] private GameObject[] _objects;

    private Dictionary<string, GameObject> _objectsDic;
    
    private void Awake()
    {
        _objectsDic = new Dictionary<string, GameObject>();
        foreach (var o in _objects)
        {
            // Two objects with the same name make Add throw.
            _objectsDic.Add(o.name, o);
        }
    }

    public GameObject GetObject(string key)
    {
        GameObject obj = null;
        _objectsDic.TryGetValue(key, out obj);
        return obj;
    }
}
