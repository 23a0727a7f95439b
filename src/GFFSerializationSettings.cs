/*
 * Builds the Json.NET settings used for game serialization and shares one default copy through a
 * lazily created singleton. The default is built once with full type names.
 * CreateSelializerSettings can build fresh copies with another type-name mode. Each copy carries
 * the same converters for Unity vectors, quaternions, task data, CryptedData and ScrambledInt.
 */
using Newtonsoft.Json;
using UnityEngine;

public class GFFSerializationSettings
{
    #region Singleton_Behaviour

    private static GFFSerializationSettings instance;
 
    public static GFFSerializationSettings Instance
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            // The instance is created on the first read of Instance and reused after that.
            if (instance == null)
            {
                instance = new GFFSerializationSettings();
            }
            return instance;
        }
    }

    #endregion

    #region ATTRIBUTES
    /// <summary>
    /// The settings with the game's converters and type names (OnlineTaskManagerDataConverter reads
    /// "$type"), so that what is saved with them (CryptedData, ScrambledInt, task data) reads back.
    /// </summary>
    protected JsonSerializerSettings serializerSettings;

    private GFFSerializationSettings()
    {
        // All is used so objects written with the default settings carry their concrete types and
        // read back as those types.
        serializerSettings = CreateSelializerSettings(TypeNameHandling.All);
    }

    public JsonSerializerSettings DefaultSerializerSettings {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return serializerSettings;
        }
    }

    #endregion



    #region METHODS

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public JsonSerializerSettings CreateSelializerSettings(TypeNameHandling _typeNameHandling) {
        // Every call returns a new settings object, so changing one never alters the shared
        // default held by the singleton.
        var settings = new JsonSerializerSettings {
            TypeNameHandling = _typeNameHandling
        };
        settings.Converters.Add(new Vector2Converter());
        settings.Converters.Add(new Vector3Converter());
        settings.Converters.Add(new Vector4Converter());
        settings.Converters.Add(new QuaternionConverter());
        settings.Converters.Add(new OnlineTaskManagerDataConverter());

        settings.Converters.Add(new Newtonsoft.Json.Converters.CryptedDataConverter());
        settings.Converters.Add(new ScrambledIntConverter());

        return settings;

    }

    #endregion
}
