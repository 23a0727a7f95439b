using System.Runtime.CompilerServices;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Reborn;
using Newtonsoft.Json;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public partial class OngoingMatch {

    /// <summary>
    /// Snapshot of current match.
    /// </summary>
    public MatchSnapshot matchSnapshot;

    public string id;

    /// <summary>
    /// ID of the cloud file that contains the uploaded matchSnapshot.
    /// </summary>
    public string matchSnapshotUploadId;

    /// <summary>
    /// Id of the attacker player, useful to know who attacked
    /// </summary>
    public string attackerId;

    /// <summary>
    /// Id of the defender player, useful to know who defended
    /// </summary>
    public string defenderId;

    /// <summary>
    /// Is the match finished?
    /// </summary>
    public bool finished;

    #region PUBLIC_METHODS
    /// <summary>
    /// Create an instance of OngoingMatch from gsData.
    /// </summary>
    public static OngoingMatch CreateInstance(GSData gsData) {

        OngoingMatch instance = new OngoingMatch();
        instance.defenderId = gsData.GetString("defenderId");
        instance.matchSnapshotUploadId = gsData.GetString("matchSnapshotUploadId");
        instance.attackerId = gsData.GetString("attackerId");
        var sourceString = gsData.GetString("combatSimulationDataJson");
        if (sourceString != null){
            var encoder = new UTF8Encoding();
            instance.combatSimulatorData = GFFSerializator<CombatSimulator.CombatSimulatorData>.Deserialize(encoder.GetBytes(sourceString));
        }
        return instance;
    }

    public byte[] ToByteArray()
    {
        var jsonSettings = new JsonSerializerSettings();
        jsonSettings.TypeNameHandling = TypeNameHandling.All;
        jsonSettings.Converters.Add(new Newtonsoft.Json.Converters.GameSparksDateTimeConverter());

        jsonSettings.Converters.Add(new Vector4Converter());
        jsonSettings.Converters.Add(new QuaternionConverter());
        var json = JsonConvert.SerializeObject(this, Formatting.Indented, jsonSettings);
        var encoder = new UTF8Encoding();
        var data = encoder.GetBytes(json);
        return data;
    }

    public static OngoingMatch Deserialize(byte[] _object)
    {
        var decoder = new UTF8Encoding();
        var deserializeSettings = new JsonSerializerSettings();
        deserializeSettings.TypeNameHandling = TypeNameHandling.All;
        deserializeSettings.Converters.Add(new Newtonsoft.Json.Converters.GameSparksDateTimeConverter());
        deserializeSettings.Converters.Add(new Vector4Converter());
        deserializeSettings.Converters.Add(new QuaternionConverter());
        var _job = JsonConvert.DeserializeObject<OngoingMatch>(decoder.GetString(_object), deserializeSettings);
        return _job;
    }

    #endregion

}
