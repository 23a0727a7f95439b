/*
 * Reads JSON into OnlineTaskManagerData by checking the embedded $type name. Data saved either as
 * plain TaskManagerData or as OnlineTaskManagerData loads into the online type. Writing uses the
 * serializer's default because CanWrite is false.
 */
using System;
using System.Runtime.CompilerServices;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Reborn.TaskManaging;

public class OnlineTaskManagerDataConverter : JsonConverter
{
    public override bool CanRead => true;
    public override bool CanWrite => false;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        throw new NotImplementedException("Unnecessary because CanWrite is false. The type will skip the converter.");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(OnlineTaskManagerData);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        OnlineTaskManagerData playerInfo = null;

        JObject jObject = JObject.Load(reader);
        
        if (jObject != null)
        {
            string typeName = (string) jObject.Property("$type");
            // Removing the generic argument text leaves a name that can be matched as a substring
            // of $type.
            string onlyData = typeof(TaskManagerData<TaskTypes>).ToString().Replace("[TaskTypes]", string.Empty);
            string onlyOnline = typeof(OnlineTaskManagerData).ToString().Replace("[TaskTypes]", string.Empty);

            if (typeName.Contains(onlyData))
            {
                // Plain data is read as the base type, and a new online object then takes over its
                // task dictionaries.
                playerInfo = new OnlineTaskManagerData(serializer.Deserialize<TaskManagerData<TaskTypes>>(jObject.CreateReader()));
            }
            else if (typeName.Contains(onlyOnline)) 
            {
                // A fresh online object is populated from the same JSON, so the online-only fields
                // are filled as well.
                playerInfo = new OnlineTaskManagerData(new TaskManagerData<TaskTypes>());
                serializer.Populate(jObject.CreateReader(), playerInfo);
            }
            else 
            {
                // Any other $type stops reading with an exception.
                throw new NotImplementedException("Type conversion not implemented: " + objectType);
            }
        }

        return playerInfo;
    }
}
