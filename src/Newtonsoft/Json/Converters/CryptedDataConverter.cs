/*
 * Lets Json.NET read and write CryptedData<int>, CryptedData<float> and CryptedData<string> as an
 * object with a single value property holding the plain value, such as {"value": 5}. WriteJson
 * reads StoredValue, so writing goes through the wrapper's check path. ReadJson accepts that
 * object form or a bare number or string. ParseValue picks the wrapper type from the JSON token
 * kind rather than from the requested type.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

namespace Newtonsoft.Json.Converters
{
    public class CryptedDataConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is ElmeNex.Core.Utils.CryptedData<int>)
            {
                writer.WriteStartObject();
                var cast = value as ElmeNex.Core.Utils.CryptedData<int>;
                writer.WritePropertyName("value");
                writer.WriteValue(cast.StoredValue);
                writer.WriteEndObject();
            } else if (value is ElmeNex.Core.Utils.CryptedData<float>)
            {
                writer.WriteStartObject();
                var cast = value as ElmeNex.Core.Utils.CryptedData<float>;
                writer.WritePropertyName("value");
                writer.WriteValue(cast.StoredValue);
                writer.WriteEndObject();
            } else if (value is ElmeNex.Core.Utils.CryptedData<string>)
            {
                writer.WriteStartObject();
                var cast = value as ElmeNex.Core.Utils.CryptedData<string>;
                writer.WritePropertyName("value");
                writer.WriteValue(cast.StoredValue);
                writer.WriteEndObject();
            } else 
            {
                throw new Exception("CryptedData type not supported.");
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                throw new Exception("Cannot convert null value");
            }
            else if (reader.TokenType == JsonToken.StartObject)
            {
                reader.Read();
                // The property name is matched case-insensitively, so "Value" or "VALUE" is
                // accepted too.
                if (String.Compare(reader.Value.ToString(), "value", System.StringComparison.OrdinalIgnoreCase) != 0)
                {
                    throw new Exception("Unexpected token or value when parsing CryptedData. Token: " + reader.TokenType + ", Value: " + reader.Value);
                }
                reader.Read();

                if ((reader.TokenType != JsonToken.Integer) && (reader.TokenType != JsonToken.Float) && (reader.TokenType != JsonToken.String))
                {
                    throw new Exception("Unexpected token parsing CryptedData. Expected Integer, Float or String.");
                }
                object final = null;
                try{
                    // A parse failure is swallowed and leaves final null. For example, an integer
                    // above Int32.MaxValue inside the object returns null, while the same bare
                    // number reaching the direct ParseValue call at the end throws.
                    final = ParseValue(reader);
                }catch(Exception){
                }
                // Moves past the value so the closing brace can be checked; any extra property
                // before it leads to the EndObject exception.
                reader.Read();
                if (reader.TokenType != JsonToken.EndObject)
                {
                    throw new Exception("Unexpected token parsing CryptedData. Expected EndObject");
                }

                return final;
            }

            // Bare tokens skip the token check above, so a boolean, for instance, falls into
            // ParseValue's string branch and becomes CryptedData<string>.
            return ParseValue(reader);
        }
        
        public override bool CanConvert(Type objectType)
        {
            // Only these three exact closed types match; any other CryptedData<T> is not handled
            // by this converter.
            return ((objectType == typeof(ElmeNex.Core.Utils.CryptedData<int>)) || (objectType == typeof(ElmeNex.Core.Utils.CryptedData<float>))
                    || (objectType == typeof(ElmeNex.Core.Utils.CryptedData<string>)));
        }

        private object ParseValue(JsonReader reader){
            object final = null;
            if (reader.TokenType == JsonToken.Integer)
            {
                // The wrapper is built with a placeholder and then overwritten, so the value is
                // scrambled and hashed twice. The token kind, not objectType, decides which of the
                // three types comes back, so 2.5 always yields CryptedData<float>.
                var castValue = new ElmeNex.Core.Utils.CryptedData<int>(0);
                castValue.StoredValue = Int32.Parse(reader.Value.ToString());
                final = castValue;
            }else if (reader.TokenType == JsonToken.Float)
            {
                var castValue = new ElmeNex.Core.Utils.CryptedData<float>(0f);
                castValue.StoredValue = float.Parse(reader.Value.ToString());
                final = castValue;
            }else {
                var castValue = new ElmeNex.Core.Utils.CryptedData<string>(string.Empty);
                castValue.StoredValue = reader.Value.ToString();
                final = castValue;
            }
            return final;
        }

    }
}
