/*
 * Part of GameFSM that holds the shared static game data and builds the multiplayer event date
 * callback.
 */
using System;
using UnityEngine;

public partial class GameFSM : MonoBehaviour
{
    public static GameData gameData;

    /// <summary>
    /// The callback opens the event config with the received date, or shows a connection error when
    /// the date is null.
    /// </summary>
    private Action<DateTime?> GetMultiplayerEventDateCallback(MultiplayerEvent _multiplayerEvent)
    {
        return (_dateTime) =>
        {
            if (_dateTime.HasValue)
            {
                GoToMultiplayerEventConfigAux(_multiplayerEvent, _dateTime.Value);
            }
            else
            {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("GENERAL_CONNECTION_ERROR"), false);
            }
        };
    }
}
