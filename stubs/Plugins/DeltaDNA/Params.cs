// Stand-in for the DeltaDNA SDK: Params, the named values of an event (values may be nested Params).
using System.Collections.Generic;

namespace DeltaDNA
{
    public class Params
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Params AddParam(string key, object value)
        {
            values[key] = value;
            return this;
        }

        // The values as plain dictionaries and lists, nested Params included, as they would be sent.
        internal Dictionary<string, object> AsDictionary()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> pair in values)
                result[pair.Key] = pair.Value is Params nested ? nested.AsDictionary() : pair.Value;
            return result;
        }
    }
}
