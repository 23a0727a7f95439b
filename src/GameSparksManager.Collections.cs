using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

public partial class GameSparksManager : MonoBehaviour
{
    /// <summary>
    /// The collection entries of a list of active events, in the server's order (entries that
    /// fail to parse stay null).
    /// </summary>
    T[] GetOnlineSinglePlayerEvents<T>(List<GSData> _actives) where T : CollectionEntry, new()
    {
        if (_actives == null)
        {
            return new T[0];
        }

        T[] result = new T[_actives.Count];
        for (int i = 0; i < _actives.Count; i++)
        {
            result[i] = GetCollectionsEntryFromResponse<T>(_actives[i]);
        }
        return result;
    }

    /// <summary>
    /// The offer a GET_EVENT_OFFER response carries in its "result" entry (null when none).
    /// </summary>
    OnlineOfferDefinition CreateOfferObject(LogEventResponse _response)
    {
        if (_response.ScriptData == null)
        {
            return null;
        }
        return GetCollectionsEntryFromResponse<OnlineOfferDefinition>(_response.ScriptData.GetGSData("result"));
    }
}
