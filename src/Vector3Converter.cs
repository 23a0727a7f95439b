/*
 * Lets Json.NET write a Vector3 as just its three float components and read them back by name.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Writes a Vector3 as an object of its components (x y z) and reads it back.
/// </summary>
public class Vector3Converter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Vector3);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        // Unboxes the value; anything but a boxed Vector3 throws InvalidCastException here.
        Vector3 v = (Vector3)value;
        writer.WriteStartObject();
        writer.WritePropertyName("x");
        writer.WriteValue(v.x);
        writer.WritePropertyName("y");
        writer.WriteValue(v.y);
        writer.WritePropertyName("z");
        writer.WriteValue(v.z);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Loads the whole object first, so the property order in the input does not matter;
    /// existingValue is ignored and a new Vector3 is returned.
    /// </summary>
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        JObject o = JObject.Load(reader);
        return new Vector3((float)o["x"], (float)o["y"], (float)o["z"]);
    }
}
