// Stand-in for the GameSparks SDK: GSData, GSObject and GSRequestData, keyed data read and written as JSON through Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    /// <summary>
    /// Keyed data of a request, response or message: strings, numbers, booleans, nested data and lists.
    /// The game also reads it as the dictionary it is.
    /// </summary>
    public class GSData : Dictionary<string, object>
    {
        public GSData() { }

        public GSData(IDictionary<string, object> data) : base(data ?? new Dictionary<string, object>()) { }

        /// <summary>The values themselves.</summary>
        public IDictionary<string, object> BaseData { get { return this; } }

        /// <summary>The data as a JSON string.</summary>
        public string JSON { get { return GSJson.To(this); } }

        public string GetString(string key)
        {
            object value = Value(key);
            if (value == null) return null;
            if (value is string s) return s;
            if (value is GSData || value is IDictionary || (value is IEnumerable && !(value is string))) return GSJson.To(value);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public int? GetInt(string key) { object v = Value(key); return v == null ? (int?)null : Convert.ToInt32(v, CultureInfo.InvariantCulture); }
        public long? GetLong(string key) { object v = Value(key); return v == null ? (long?)null : Convert.ToInt64(v, CultureInfo.InvariantCulture); }
        public long? GetNumber(string key) { return GetLong(key); }
        public float? GetFloat(string key) { object v = Value(key); return v == null ? (float?)null : Convert.ToSingle(v, CultureInfo.InvariantCulture); }
        public double? GetDouble(string key) { object v = Value(key); return v == null ? (double?)null : Convert.ToDouble(v, CultureInfo.InvariantCulture); }
        public bool? GetBoolean(string key) { object v = Value(key); return v == null ? (bool?)null : Convert.ToBoolean(v, CultureInfo.InvariantCulture); }

        /// <summary>The nested data under the key, or null.</summary>
        public GSData GetGSData(string key)
        {
            object value = Value(key);
            GSData nested = AsData(value);
            if (nested != null && nested != value)
                this[key] = nested;
            return nested;
        }

        /// <summary>The list of nested data under the key, or null.</summary>
        public List<GSData> GetGSDataList(string key)
        {
            IEnumerable list = List(key);
            return list == null ? null : list.Cast<object>().Select(AsData).ToList();
        }

        public List<GSData> GetObjectList(string key) { return GetGSDataList(key); }

        public List<int> GetIntList(string key)
        {
            IEnumerable list = List(key);
            return list == null ? null : list.Cast<object>().Select(v => Convert.ToInt32(v, CultureInfo.InvariantCulture)).ToList();
        }

        public List<double> GetDoubleList(string key)
        {
            IEnumerable list = List(key);
            return list == null ? null : list.Cast<object>().Select(v => Convert.ToDouble(v, CultureInfo.InvariantCulture)).ToList();
        }

        public override string ToString() { return JSON; }

        protected object Value(string key)
        {
            object value;
            return key != null && TryGetValue(key, out value) ? value : null;
        }

        IEnumerable List(string key)
        {
            object value = Value(key);
            return value is string ? null : value as IEnumerable;
        }

        internal static GSData AsData(object value)
        {
            if (value is GSData d) return d;
            if (value is IDictionary<string, object> dict) return new GSData(dict);
            return null;
        }
    }

    /// <summary>Data carrying its type under "@class".</summary>
    public class GSObject : GSData
    {
        public GSObject(IDictionary<string, object> data) : base(data) { }
    }

    /// <summary>Data built by the game to go with a request.</summary>
    public class GSRequestData : GSData
    {
        public GSRequestData() : base() { }

        public GSRequestData(IDictionary<string, object> data) : base(data) { }

        public GSRequestData AddString(string key, string value) { this[key] = value; return this; }
        public GSRequestData AddNumber(string key, long value) { this[key] = value; return this; }
        public GSRequestData AddBoolean(string key, bool value) { this[key] = value; return this; }
        public GSRequestData AddObject(string key, GSData value) { this[key] = value; return this; }
        public GSRequestData AddStringList(string key, IEnumerable<string> value) { this[key] = value == null ? null : value.ToList(); return this; }
    }

    /// <summary>JSON to and from data, through Newtonsoft.Json.</summary>
    public static class GSJson
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        /// <summary>The JSON text of a value (data, dictionaries, lists, strings, numbers...).</summary>
        public static string To(object value) { return JsonConvert.SerializeObject(Plain(value), Settings); }

        /// <summary>Parses a JSON object into dictionaries, lists, strings, longs, doubles and booleans; null if the text is no JSON object.</summary>
        public static IDictionary<string, object> From(string json)
        {
            JToken token = JsonConvert.DeserializeObject<JToken>(json, Settings);
            return FromToken(token) as IDictionary<string, object>;
        }

        static object FromToken(JToken token)
        {
            if (token == null) return null;
            switch (token.Type)
            {
                case JTokenType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties()) dict[p.Name] = FromToken(p.Value);
                    return dict;
                case JTokenType.Array:
                    return token.Select(FromToken).ToList();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }

        /// <summary>Copies data into plain dictionaries and lists for the serializer.</summary>
        internal static object Plain(object value)
        {
            if (value is IDictionary<string, object> dict)
            {
                var copy = new Dictionary<string, object>();
                foreach (var kv in dict) copy[kv.Key] = Plain(kv.Value);
                return copy;
            }
            if (value is IEnumerable list && !(value is string))
                return list.Cast<object>().Select(Plain).ToList();
            return value;
        }
    }
}
