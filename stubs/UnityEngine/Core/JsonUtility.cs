// Stand-in for the Unity engine: JsonUtility, Unity's field rules (public or [SerializeField]) on top of Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Unity's JsonUtility writes fields that reference engine objects as instance IDs, but this
    /// stub drops such fields, along with lists and arrays of them, so their values never reach the
    /// JSON.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            NullValueHandling = NullValueHandling.Include
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            // Newtonsoft writes a top-level array, list or primitive as real JSON, whereas Unity's
            // JsonUtility supports only objects at the top level.
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try
            {
                // Nothing here rejects a MonoBehaviour or ScriptableObject type, while Unity's
                // FromJson throws ArgumentException for those types and fills them only through
                // FromJsonOverwrite.
                return JsonConvert.DeserializeObject(json, type, s_Settings);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            try
            {
                JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        // The element type of an array or list of engine objects (which JSON holds as references), else null.
        internal static Type ObjectElement(Type type)
        {
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            return element != null && typeof(Object).IsAssignableFrom(element) ? element : null;
        }

        // Unity serializes fields only: public or [SerializeField], not [NonSerialized], static or readonly,
        // and not of a type it cannot hold (dictionaries, delegates, engine object references).
        sealed class UnityFieldsResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                List<JsonProperty> props = new List<JsonProperty>();
                HashSet<string> names = new HashSet<string>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject)
                     && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!Serialized(f) || !names.Add(f.Name)) continue;
                        JsonProperty p = CreateProperty(f, memberSerialization);
                        p.Readable = true;
                        p.Writable = true;
                        p.Ignored = false;
                        if (f.FieldType == typeof(string)) p.ValueProvider = new EmptyForNull(p.ValueProvider);
                        props.Add(p);
                    }
                }
                return props;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                // Unity objects and plain [Serializable] classes are field bags, even when they are enumerable.
                if (typeof(Object).IsAssignableFrom(objectType)) return CreateObjectContract(objectType);
                return base.CreateContract(objectType);
            }

            sealed class EmptyForNull : IValueProvider
            {
                readonly IValueProvider m_Inner;
                internal EmptyForNull(IValueProvider inner) { m_Inner = inner; }
                public object GetValue(object target) { return m_Inner.GetValue(target) ?? ""; }
                public void SetValue(object target, object value) { m_Inner.SetValue(target, value); }
            }

            static bool Serialized(FieldInfo f)
            {
                if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
                Type ft = f.FieldType;
                if (typeof(Object).IsAssignableFrom(ft) || typeof(Delegate).IsAssignableFrom(ft) || ObjectElement(ft) != null) return false;
                if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return false;
                return true;
            }
        }
    }
}
