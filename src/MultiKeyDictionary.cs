/*
 * A two-level dictionary: reading a missing outer key through the indexer first adds an empty
 * inner dictionary, while ContainsKey(key1, key2) checks both levels without adding anything.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!this.ContainsKey(key))
            {
                this.Add(key, new Dictionary<T2, T3>());
            }
            
            Dictionary<T2, T3> ret;
            this.TryGetValue(key, out ret);
            return ret;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> t;
        this.TryGetValue(key1, out t);
        if (t == null) return false;
        return t.ContainsKey(key2);
    }
}
