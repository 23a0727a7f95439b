using System;
using Newtonsoft.Json;

/// <summary>
/// Writes a ScrambledInt as its plain number and reads it back into a new ScrambledInt.
/// </summary>
public class ScrambledIntConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(ScrambledInt);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        writer.WriteValue(((ScrambledInt)value).GetUnsafeValue());
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
            return null;
        return new ScrambledInt(Convert.ToInt32(reader.Value));
    }
}
