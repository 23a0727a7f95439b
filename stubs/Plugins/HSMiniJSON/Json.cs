// Stand-in for Helpshift's bundled MiniJSON (HSMiniJSON): JSON text to and from Dictionary<string, object>/List<object>; the parsing is handed to Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HSMiniJSON
{
    public static class Json
    {
        // Objects come back as Dictionary<string, object>, arrays as List<object>, numbers as long
        // or double, and text that is not JSON as null.
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            try
            {
                JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None };
                return ToPlain(JToken.ReadFrom(reader));
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties())
                        dict[p.Name] = ToPlain(p.Value);
                    return dict;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken t in (JArray)token)
                        list.Add(ToPlain(t));
                    return list;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
