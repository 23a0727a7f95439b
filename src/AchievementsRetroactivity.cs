/*
 * Replays progress the player already has into the achievement trackers. It feeds in every hired
 * fighter, the city level derived from XP, the gold, wood, stone and iron totals, star results for
 * each campaign path mission, and the summed forge level of all armory items. Only after all
 * values are fed does it ask the manager to mark achievements with retroactivity, so that marking
 * sees the complete state.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsRetroactivity : MonoBehaviour
{
    public static void CheckRetroAchievements()
    {
        AchievementsManager achievementsManager = AchievementsManager.Instance;

        for (int i = 0; i < GameFSM.gameData.fighters.Count; ++i)
        {
            FighterData fighter = GameFSM.gameData.fighters[i];
            AchievementGladiatorsLevel.OnGladiatorHired(fighter);
        }

        int playerXp = GameFSM.userSaveGame.user.GetXp(false);
        // XP is converted to a level through the city experience module, and the level, not the
        // raw XP, is passed to the manager.
        int cityLevel = GameFSM.Instance.prefabs.cityExperienceModule.GetLevel(playerXp, false);
        achievementsManager.SetCityLevel(cityLevel);

        AchievementResources.AddResource(ResourceTypes.GOLD, GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD, true));
        AchievementResources.AddResource(ResourceTypes.WOOD, GFFResourcesManager.Instance.GetResource(ResourceTypes.WOOD, true));
        AchievementResources.AddResource(ResourceTypes.STONE, GFFResourcesManager.Instance.GetResource(ResourceTypes.STONE, true));
        AchievementResources.AddResource(ResourceTypes.IRON, GFFResourcesManager.Instance.GetResource(ResourceTypes.IRON, true));

        // Both null checks let players with no campaign progress skip this section without
        // failing.
        if (GameFSM.gameData.progress != null && GameFSM.gameData.progress.campaignProgress != null)
        {
            foreach (KeyValuePair<string, GameProgress.CampaignProgress> pair in GameFSM.gameData.progress.campaignProgress)
            {
                foreach (KeyValuePair<string, GameProgress.CampaignProgress.PathProgress> storyPath in pair.Value.pathProgress)
                {
                    // Path keys must split on spaces into exactly two tokens with a numeric second
                    // token, e.g. "Path 3" gives 3; any other key is ignored.
                    string[] missionKeySplit = storyPath.Key.Split(' ');
                    foreach (KeyValuePair<string, GameProgress.CampaignResultData> campaignResultData in storyPath.Value.missionsData)
                    {
                        if (missionKeySplit.Length == 2)
                        {
                            int number = 0;
                            if (int.TryParse(missionKeySplit[1], out number))
                                AchievementCampaingMission.IncreasePathAchievement(number, campaignResultData.Value.stars);
                        }
                    }
                }
            }
        }

        int forgeLevel = 0;
        List<EquipableItemData> items = GameFSM.gameData.armory.GetAllItems(false);
        // Forge levels are summed over all items and reported in one call, e.g. levels 2, 0 and 5
        // give 7.
        for (int i = 0; i < items.Count; ++i)
            forgeLevel += items[i].GetForgeLevel(false);
        achievementsManager.IncreaseValue("FORGE_ACHIEVEMENT", forgeLevel);

        ChekLevelsInAchievement();
    }

    private static void ChekLevelsInAchievement()
    {
        AchievementsManager.Instance.MarkAchievementsWithRetroActivity();
    }
}
