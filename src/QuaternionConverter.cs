/*
 * Lets Newtonsoft.Json write and read a Quaternion as an object of four named floats; CanConvert
 * limits it to Quaternion, WriteJson emits x, y, z and w, and ReadJson looks them up by the same
 * names, so their order in the JSON does not matter.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Writes a Quaternion as an object of its components (x y z w) and reads it back.
/// </summary>
public class QuaternionConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Quaternion);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        Quaternion v = (Quaternion)value;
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
        JObject o = JObject.Load(reader);
        // All four names must be present, since a missing one cannot be cast to float; for example
        // {"w":1,"x":0,"y":0,"z":0} reads back as the identity.
        return new Quaternion((float)o["x"], (float)o["y"], (float)o["z"], (float)o["w"]);
    }
}
