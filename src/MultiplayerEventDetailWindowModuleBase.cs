/*
 * Base class for the detail window's modules. It provides empty Initialize and Close hooks for
 * subclasses, plus a playability check that requires the event to be released at server time and
 * either free of a password or unlocked by the saved one.
 */
using UnityEngine;

public class MultiplayerEventDetailWindowModuleBase : MonoBehaviour
{
    public virtual void Initialize(MultiplayerEvent _event, LeagueEvent _leagueEvent = null, MultiplayerEventDetailWindow _window = null)
    {
    }

    public virtual void Close()
    {
    }

    public bool IsPLayable(MultiplayerEvent _event)
    {
        return IsReleased(_event) && IsFreeByPassword(_event);
    }

    public bool IsReleased(MultiplayerEvent _event)
    {
        return _event.IsReleased(TimeManager.Instance.GetServerTime());
    }

    public bool IsFreeByPassword(MultiplayerEvent _event)
    {
        // Events without a password count as free. Otherwise the saved password, or null if there
        // is no saved data, is validated.
        if(!_event.HasPassword())
            return true;

        string password = null;

        MultiplayerEventData data = GameFSM.gameData.SearchMultiplayerEvent(_event.GetName());
        if(data != null)
            password = data.GetSavedPassword();

        return _event.IsPasswordValid(password);
    }
}
