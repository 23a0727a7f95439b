/*
 * Converts DateTime and nullable DateTime to and from JSON. Writing produces a UTC string with
 * millisecond precision. Reading accepts null, date, integer and string tokens, and normalises
 * each result to UTC.
 */
using System;
using System.Globalization;

namespace Newtonsoft.Json.Converters
{
    /// <summary>
    /// Dates as the GameSparks backend writes them: UTC, "yyyy-MM-ddTHH:mm:ss.fffZ". Reads that
    /// form, any ISO date, or milliseconds since 1970.
    /// </summary>
    public class GameSparksDateTimeConverter : JsonConverter
    {
        private const string FORMAT = "yyyy-MM-ddTHH:mm:ss.fffZ";

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The value is shifted to UTC before formatting, and ToUniversalTime treats an
            // Unspecified kind as local time.
            writer.WriteValue(((DateTime)value).ToUniversalTime().ToString(FORMAT, CultureInfo.InvariantCulture));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                    // A null token gives null only for DateTime?; a plain DateTime receives
                    // MinValue instead.
                    return objectType == typeof(DateTime?) ? (object)null : DateTime.MinValue;
                case JsonToken.Date:
                    return ((DateTime)reader.Value).ToUniversalTime();
                case JsonToken.Integer:
                    // Integers count milliseconds from the Unix epoch in UTC; for example, 1500
                    // yields one and a half seconds past it.
                    return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(Convert.ToInt64(reader.Value));
                default:
                    // Any other token is read as a string. AssumeUniversal treats a string with no
                    // offset as UTC, and AdjustToUniversal returns the result with UTC kind.
                    return DateTime.Parse((string)reader.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            }
        }
    }
}
