/*
 * Forwards gladiator events to AchievementsManager as achievement progress. Both methods are
 * static, so callers invoke them directly on the class. Hiring a hero adds one to the hero unlock
 * counter. Hiring any other type credits every level milestone the fighter already meets. A
 * level-up credits at most one milestone, chosen by an exact meta level.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementGladiatorsLevel : MonoBehaviour
{
    /// <summary>
    /// Example: hiring a non-hero with meta level 35 passes the 10, 20 and 30 checks but not the 40
    /// check, so three counters each rise by one.
    /// </summary>
    public static void OnGladiatorHired(FighterData data)
    {
        switch (data.type)
        {
            case FighterTypes.HERO:
                AchievementsManager.Instance.IncreaseValue("UNLOCK_HEROES_ACHIEVEMENT", 1);
                break;

            default:
                int metaLevel = data.GetMetaLevel(false);
                // Fighters hired with a meta level below 10 credit no level milestone.
                if (metaLevel < 10)
                    break;

                AchievementsManager.Instance.IncreaseValue("GLADIATOR_LEVEL_10", 1);
                if (metaLevel >= 20)
                    AchievementsManager.Instance.IncreaseValue("GLADIATOR_LEVEL_20", 1);
                if (metaLevel >= 30)
                    AchievementsManager.Instance.IncreaseValue("GLADIATOR_LEVEL_30", 1);
                if (metaLevel >= 40)
                    AchievementsManager.Instance.IncreaseValue("GLADIATOR_LEVEL_40", 1);
                // 49 and above credit the 50 milestone here, matching the level-up case for 49.
                if (metaLevel >= 49)
                    AchievementsManager.Instance.IncreaseValue("GLADIATOR_LEVEL_50", 1);
                break;
        }
    }

    public static void OnGladiatorLevelUp(FighterData data)
    {
        // Uses the same GetMetaLevel(false) argument as the hire path, so both paths read the
        // level the same way.
        int metaLevel = data.GetMetaLevel(false);        
        // Only exact matches count, and level 9 credits the 10 milestone. A level that passes from
        // 8 to 10 without reporting 9 never credits that milestone; levels not listed credit
        // nothing.
        switch (metaLevel)
        {
            case 9:
                AchievementsManager.Instance.IncreaseValue("GLADIATOR_LEVEL_10", 1);
                break;

            case 19:
                AchievementsManager.Instance.IncreaseValue("GLADIATOR_LEVEL_20", 1);
                break;

            case 29:
                AchievementsManager.Instance.IncreaseValue("GLADIATOR_LEVEL_30", 1);
                break;

            case 39:
                AchievementsManager.Instance.IncreaseValue("GLADIATOR_LEVEL_40", 1);
                break;

            case 49:
                AchievementsManager.Instance.IncreaseValue("GLADIATOR_LEVEL_50", 1);
                break;
        }
    }
}
