/// <summary>
/// One clan of a finished clan war as the match history reply lists it (GameSparksManager.ClanWarsGetMatchHistory).
/// </summary>
public class ClanWarTeamDetails
{
    public string ownerId;
    public string clanName;
    public string clanMotto;
    public int wins;
    public int losses;
    public int draws;
    public int treasury;
    public string badge;
    public string fameName;
    public long power;
    public long hash;
    public long rosterHash;
    public long barracksHash;
    public uint barracksDetails;

    public ClanWarTeamDetails(string _ownerId, string _clanName, string _clanMotto, int _wins, int _losses, int _draws, int _treasury,
        string _badge, string _fameName, long _power, long _hash, long _rosterHash, long _barracksHash, uint _barracksDetails)
    {
        ownerId = _ownerId;
        clanName = _clanName;
        clanMotto = _clanMotto;
        wins = _wins;
        losses = _losses;
        draws = _draws;
        treasury = _treasury;
        badge = _badge;
        fameName = _fameName;
        power = _power;
        hash = _hash;
        rosterHash = _rosterHash;
        barracksHash = _barracksHash;
        barracksDetails = _barracksDetails;
    }
}
