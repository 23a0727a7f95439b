// Stand-in for the GameSparks SDK: GSEnumerable, a list of data read as typed entries.
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameSparks.Core
{
    /// <summary>Wraps each item of a list of data as a T when enumerated; a missing list enumerates nothing.</summary>
    public class GSEnumerable<T> : IEnumerable<T>
    {
        readonly IList<GSData> items;
        readonly Func<GSData, T> wrap;

        public GSEnumerable(IList<GSData> items, Func<GSData, T> wrap)
        {
            this.items = items ?? new List<GSData>();
            this.wrap = wrap;
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (GSData item in items)
                yield return wrap(item);
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
