// Stand-in for SimpleJSON: a parsed JSON value (the game's SimpleJSON/JSON.cs forwards to JSONNode.Parse); parsing is handed to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JToken token;

        private JSONNode(JToken token)
        {
            this.token = token;
        }

        public static JSONNode Parse(string aJSON)
        {
            JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(aJSON)) { DateParseHandling = DateParseHandling.None };
            return new JSONNode(JToken.ReadFrom(reader));
        }

        // Reading a parsed node: a missing key or index gives null.
        public JSONNode this[string aKey]
        {
            get
            {
                JToken child = token is JObject o ? o[aKey] : null;
                return child == null ? null : new JSONNode(child);
            }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                JToken child = token is JArray a && aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null;
                return child == null ? null : new JSONNode(child);
            }
        }

        public string Value
        {
            get { return token is JValue v ? System.Convert.ToString(v.Value, System.Globalization.CultureInfo.InvariantCulture) : token.ToString(Formatting.None); }
        }

        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }
    }
}
