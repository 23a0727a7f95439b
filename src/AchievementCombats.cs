/*
 * Turns combat results into increments of achievement counters on the shared AchievementsManager
 * instance. AddEnemyDead counts one defeated fighter by its weapon type. AddMatchSnapshootWhenWin
 * handles a won match: it checks clan-war and live-event conditions, branches on match type
 * (challenges go on to AddChallengeAchievement), then tallies enemy fighter types. One win can
 * raise several counters.
 */
using System.Collections.Generic;

public class AchievementCombats
{
	/// <summary>
	/// Raises one kill counter per call, chosen by fighter type; other types add nothing.
	/// </summary>
	public static void AddEnemyDead(AbstractFighter fighter)
	{
		switch (fighter.type)
		{
		case FighterTypes.DUAL_WEAPON:
			AchievementsManager.Instance.IncreaseValue("KILL_DUAL");
			break;
		case FighterTypes.SWORD_SHIELD:
			AchievementsManager.Instance.IncreaseValue("KILL_SWORD_AND_SHIELD");
			break;
		case FighterTypes.SPEAR:
			AchievementsManager.Instance.IncreaseValue("KILL_SPEAR");
			break;
		case FighterTypes.TWO_HANDED:
			AchievementsManager.Instance.IncreaseValue("KILL_TWO_HANDS");
			break;
		}
	}

	public static void AddMatchSnapshootWhenWin(MatchSnapshot matchSnapshot)
	{
		// Compares the exact runtime type, so a subclass of ClanWarMultiplayerEvent would not
		// match.
		if (matchSnapshot.GetType() == typeof(ClanWarMultiplayerEvent))
		{
			AchievementsManager.Instance.IncreaseValue("CLAN_BATTLES_WIN_ACHIEVEMENT");
		}
		// All three checks must pass, and && stops at the first false one, so the later lookups
		// run only for live-event matches.
		if (matchSnapshot.IsPartOfLiveEvent() && GameFSM.gameData.IsEventAlreadyAdded(matchSnapshot.liveEventId) && LiveEventManager.Instance.IsLiveEventComplete())
		{
			AchievementsManager.Instance.IncreaseValue("PARTICIPATE_WEEKEND_EVENT_ACHIEVEMENT");
		}
		switch (matchSnapshot.type)
		{
		case MatchTypes.CHALLENGE:
			AddChallengeAchievement(matchSnapshot);
			break;
		case MatchTypes.MULTIPLAYER:
			AchievementsManager.Instance.IncreaseValue("GAMES_OF_GLORY_ACHIEVEMENT");
			break;
		}
		// Needs at least three enemy fighters. Each weapon type is then tallied on its own and
		// counts only when that type reaches three; for example, three spears and one dual weapon
		// raise only WIN_COMBATS_SPEAR.
		if (matchSnapshot.enemyInfo.fighters.Count >= 3)
		{
			int swordShieldCount = 0;
			int spearCount = 0;
			int dualWeaponCount = 0;
			int twoHandedCount = 0;
			foreach (KeyValuePair<string, FighterData> fighter in matchSnapshot.enemyInfo.fighters)
			{
				switch (fighter.Value.type)
				{
				case FighterTypes.SWORD_SHIELD:
					swordShieldCount++;
					break;
				case FighterTypes.SPEAR:
					spearCount++;
					break;
				case FighterTypes.DUAL_WEAPON:
					dualWeaponCount++;
					break;
				case FighterTypes.TWO_HANDED:
					twoHandedCount++;
					break;
				}
			}
			if (swordShieldCount >= 3)
			{
				AchievementsManager.Instance.IncreaseValue("WIN_COMBATS_SWORD_AND_SHIELD");
			}
			if (spearCount >= 3)
			{
				AchievementsManager.Instance.IncreaseValue("WIN_COMBATS_SPEAR");
			}
			if (dualWeaponCount >= 3)
			{
				AchievementsManager.Instance.IncreaseValue("WIN_COMBATS_DUAL");
			}
			if (twoHandedCount >= 3)
			{
				AchievementsManager.Instance.IncreaseValue("WIN_COMBATS_TWO_HANDS");
			}
		}
	}

	/// <summary>
	/// Only HARD, EPIC and VERY_EPIC difficulties raise a counter; other difficulties add nothing.
	/// </summary>
	private static void AddChallengeAchievement(MatchSnapshot matchSnapshot)
	{
		switch (matchSnapshot.difficulty)
		{
		case MatchDifficulties.HARD:
			AchievementsManager.Instance.IncreaseValue("RED_CHALLEGE_ACHIEVEMENT");
			break;
		case MatchDifficulties.EPIC:
			AchievementsManager.Instance.IncreaseValue("PURPLE_CHALLEGE_ACHIEVEMENT");
			break;
		case MatchDifficulties.VERY_EPIC:
			AchievementsManager.Instance.IncreaseValue("ORANGE_CHALLEGE_ACHIEVEMENT");
			break;
		}
	}
}
