/*
 * Dictionary of inner dictionaries keyed by a first key. The indexer adds an empty inner
 * dictionary for an unknown key instead of throwing. The two-key ContainsKey checks without adding
 * anything.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
            {
                Add(key, new Dictionary<T2, T3>());
            }

            TryGetValue(key, out var retValue);
            
            return retValue;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        TryGetValue(key1, out var nestedDict);

        if (nestedDict == null)
        {
            return false;
        }

        return nestedDict.ContainsKey(key2);
    }
}
