/*
 * Adds progress to campaign achievements from anywhere in the game. A text path such as "CAMPAIGN
 * 19" is split into a number, the number picks one of the CARAVAN_1 to CARAVAN_14 achievements,
 * and that achievement is raised through the AchievementsManager singleton.
 */
using UnityEngine;

/// <summary>
/// Class added to be reproductive all over whole game code, without restricting to Map points
/// </summary>
public class AchievementCampaingMission : MonoBehaviour 
{
    public static void AddCampaingCombat(string path, int value = 1)
    {
        string[] elems = path.Split(' '); //path is written a so: "CAMPAIGN 19"
        // Only a two-part path is used; anything else, or a second part that is not an integer, is
        // ignored without error.
        if (elems.Length == 2)
        {
            string n = elems[1];
            int num;
            bool converted = int.TryParse(n, out num);
            if (converted)
            {
                IncreasePathAchievement(num, value);
            }
        }
    }

    public static void IncreasePathAchievement(int pathNumber, int value = 1)
    {
        // Path numbers 0 to 13 map to CARAVAN_1 to CARAVAN_14. Any other number, such as 19 from
        // "CAMPAIGN 19", matches no case and changes nothing.
        switch (pathNumber)
        {
            case 0:  IncreaseAchievement("CARAVAN_1", value); break;
            case 1:  IncreaseAchievement("CARAVAN_2", value); break;
            case 2:  IncreaseAchievement("CARAVAN_3", value); break;
            case 3:  IncreaseAchievement("CARAVAN_4", value); break;
            case 4:  IncreaseAchievement("CARAVAN_5", value); break;
            case 5:  IncreaseAchievement("CARAVAN_6", value); break;
            case 6:  IncreaseAchievement("CARAVAN_7", value); break;
            case 7:  IncreaseAchievement("CARAVAN_8", value); break;
            case 8:  IncreaseAchievement("CARAVAN_9", value); break;
            case 9:  IncreaseAchievement("CARAVAN_10", value); break;
            case 10: IncreaseAchievement("CARAVAN_11", value); break;
            case 11: IncreaseAchievement("CARAVAN_12", value); break;
            case 12: IncreaseAchievement("CARAVAN_13", value); break;
            case 13: IncreaseAchievement("CARAVAN_14", value); break;
        }
    }

    public static void IncreaseAchievement(string achivementName, int value = 1)
    {
      // The achievements system is switched on before each increase, so the value is counted even
      // if it was off.
      AchievementsManager.Instance.ToggleAchievementsSystem(true);
      AchievementsManager.Instance.IncreaseValue (achivementName, value);
    }
}
