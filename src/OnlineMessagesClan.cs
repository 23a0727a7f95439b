/*
 * Declares serializable payloads for clan online messages: clan member actions, clan war results
 * with a ranking and three reward values, and end-of-season positions. OnlineMessageEndSeasonClan
 * wraps the season payload and overrides GenerateJson to serialize it through GFFSerializator.
 */
using GameSparks.Core;
using Newtonsoft.Json;
using System;
using UnityEngine;

[Serializable]
public class OnlineMessageClanAction
{
    public string clanName;
    public string clanMemberDoAction;

    public enum ActionType { KICK, PROMOTE, DEMOTE, JOIN, CLEAR_CLAN_WAR_DATA_DUE_MEMBER_LEAVE }
    public ActionType actionType;
}

[Serializable]
public class OnlineMessageClanWarResult
{
    public int ranking;
    public int reward1;
    public int reward2;
    public int reward3;

    public override string ToString()
    {
        return string.Format("[OnlineMessageClanWarResult]: {0}, {1}, {2}, {3}", ranking, reward1, reward2, reward3);
    }
}

[Serializable]
public class OnlineMessageEndClanSeason
{
    public int position;
    public int positionInClan;
}

public class OnlineMessageEndSeasonClan : OnlineMessagesSO
{
    public OnlineMessageEndClanSeason message;
    public override string GenerateJson()
    {
        string sJosn = GFFSerializator<OnlineMessageEndClanSeason>.Serialize(message);
        return sJosn;
    }
}
