/*
 * ScriptableObject holding a serialized item list that is indexed by itemId into a dictionary each
 * time it is enabled. A repeated id logs an error and the first entry with that id wins. A lookup
 * on an unknown id returns default(T), which is null for reference types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GenericListAsset<T> : ScriptableObject where T : IItemData
{
    protected Dictionary<int, T> _dict;

    public List<T> list;

    protected void OnEnable()
    {    
        // The dictionary is rebuilt from scratch here, so later edits to list only show in lookups
        // after the next enable.
        _dict = new Dictionary<int, T>();
            
        for (int i = 0, Len = list.Count; i < Len; i++)
        {
            T current = list[i];
            if (_dict.ContainsKey(current.itemId))
                Debug.LogError("In dictionary already exist key: " + current.itemId);
            else
                _dict.Add(current.itemId, current);
        }
    }
   
    public T GetItem(int id)
    {
        T retValue;
        if (_dict.TryGetValue(id, out retValue))
        {
            return retValue;
        }

        return default(T);
    }
    
    public T GetItem(IConvertible id)
    {
        T retValue;
        if (_dict.TryGetValue((int)id, out retValue))
        {
            return retValue;
        }

        return default(T);
    }
}
