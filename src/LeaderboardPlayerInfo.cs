/*
 * Turns a GameSparks leaderboard response into player entries for one event. Rows come from the
 * response's leaderboard data list. Side maps keyed by user id flag players to skip, mark who is
 * online and give each player's game-data upload id.
 */
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

public class LeaderboardPlayerInfo
{
	public string eventId;
	public string userId;
	public string username;
	public string playerRank;
	public string gameDataUploadId;
	public string nationality;
	public int score1;
	public int score2;
	public bool isOnline;

	public static List<LeaderboardPlayerInfo> GetPlayers(string _eventId,
		LogEventResponse aroundDifficultyLeaderboardResponse)
	{
		GSData script = aroundDifficultyLeaderboardResponse.ScriptData;
		// A response without script data yields null rather than an empty list.
		if (script == null) return null;
		// A missing data list becomes an empty list, so the method then returns an empty result.
		var list = script.GetGSData("leaderboardDataResponse").GetGSDataList("data") ?? new List<GSData>();
		GSData onlineUsersData = null;
		GSData userGameDataUploadIdsData = null;
		GSData excludedPlayersData = null;

		onlineUsersData = script.GetGSData("onlineUsers");
		userGameDataUploadIdsData = script.GetGSData("usersGameData");
		excludedPlayersData = script.GetGSData("excludedPlayers");

		var players = new List<LeaderboardPlayerInfo>();

		for (var i = 0; i < list.Count; i++)
		{
			var userId = list[i].GetString("userId");

			if (excludedPlayersData != null)
			{
				bool? isExcluded = excludedPlayersData.GetBoolean(userId);
				// Only an explicit true excludes a player; a missing or false entry keeps them.
				if (isExcluded != null && isExcluded == true)
				{
					continue;
				}
			}

			var playerInfo = new LeaderboardPlayerInfo();
			playerInfo.eventId = _eventId;
			playerInfo.userId = userId;
			playerInfo.username = list[i].GetString("userName");
			// A missing score reads as 0.
			playerInfo.score1 = list[i].GetInt("SCORE1") ?? 0;
			playerInfo.score2 = list[i].GetInt("SCORE2") ?? 0;

			if (onlineUsersData != null)
			{
				bool? isOnline = onlineUsersData.GetBoolean(playerInfo.userId);
				// A missing entry counts as offline; isOnline also stays false when the map itself
				// is absent.
				playerInfo.isOnline = isOnline != null && (bool)isOnline;
			}

			if (userGameDataUploadIdsData != null)
			{
				// Left null when the upload-id map is absent.
				playerInfo.gameDataUploadId = userGameDataUploadIdsData.GetString(playerInfo.userId);
			}

			players.Add(playerInfo);
		}

		return players;
	}

	public override string ToString()
	{
		return string.Format("[LeaderboardPlayerInfo] UserName:{0} UserId:{1} GameDataUploadId:{2}", username, userId,
			gameDataUploadId);
	}
}
