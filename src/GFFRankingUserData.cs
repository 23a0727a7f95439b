/*
 * Ranking entry that adds a gladiator name and leaderboard player info.
 */
using UnityEngine;

public class GFFRankingUserData : GFFRankingData
{
    public string gladiatorName;
    public LeaderboardPlayerInfo leaderboardPlayerInfo;
}
