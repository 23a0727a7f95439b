using System.Collections.Generic;

/// <summary>
/// Warns, on entering the city, that a multiplayer match was left unfinished: it lists the
/// fighters that take the penalty and the fame lost. Closing it, or ResetData, forgets the
/// unfinished match.
/// </summary>
public class OnGoingMatchWarningWindow : GFFWindow
{
    public List<string> fighterIds = new List<string>();
    public int famePenalty;

    public void Open(List<string> _fighterIds, int _famePenalty)
    {
        fighterIds = _fighterIds ?? new List<string>();
        famePenalty = _famePenalty;
        Open();
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        ResetData();
    }

    public void ResetData()
    {
        GameFSM.gameData.ClearFightersForOnGoingMatch();
    }
}
