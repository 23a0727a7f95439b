/*
 * Lets Json.NET write a Vector4 as its four float components in x, y, z, w order and read them
 * back by name.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Writes a Vector4 as an object of its components (x y z w) and reads it back.
/// </summary>
public class Vector4Converter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Vector4);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        // Unboxes the value; anything but a boxed Vector4 throws InvalidCastException here.
        Vector4 v = (Vector4)value;
        writer.WriteStartObject();
        writer.WritePropertyName("x");
        writer.WriteValue(v.x);
        writer.WritePropertyName("y");
        writer.WriteValue(v.y);
        writer.WritePropertyName("z");
        writer.WriteValue(v.z);
        writer.WritePropertyName("w");
        writer.WriteValue(v.w);
        writer.WriteEndObject();
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        // Loads the whole object first, so the property order in the input does not matter;
        // existingValue is ignored and a new Vector4 is returned.
        JObject o = JObject.Load(reader);
        return new Vector4((float)o["x"], (float)o["y"], (float)o["z"], (float)o["w"]);
    }
}
