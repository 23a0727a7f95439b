using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ConsumableXPPrefab : ConsumableItemPrefab
{
    protected const string ERROR_XP = "ERROR_XP";

    public ConsumableXP consumableDef;

    #region INITIALIZATION

    public override void CopyInfo(GenericItemDefinition _info)
    {
        consumableDef = new ConsumableXP((ConsumableItemDefinition) _info);
    }

    #endregion

    #region PUBLIC METHODS
    public override GenericItemDefinition GetItemDefinition()
    {
        return consumableDef;
    }

    public override ConsumableItemDefinition GetConsumableItemDefinition()
    {
        return consumableDef;
    }

    public override void UseConsumable(CityFighter _fighter)
    {
        int expBonus = (int) consumableDef.value;

        // The final level is reached if the needed - current <= 0
        int nextLevelNeeded = _fighter.Data.GetNeededExpToNextLevel();
        int nextLevelRelative = _fighter.Data.GetRelativeExpToNextLevel();
        // Points still available before the next level; zero or less means the fighter is already
        // at the threshold.
        int nextLevelLeftValue = nextLevelRelative - nextLevelNeeded;

        // If the final level is currently reached, avoid stacking XP, only give the rest of bonus
        if (_fighter.Data.IsFinalLevelReached() && nextLevelLeftValue < expBonus)
        {
            // Never negative here, because CanBeUsed rejects a remainder of zero or less at the
            // final level.
            expBonus = nextLevelLeftValue;
        }

        // Give exp
        FighterManager.Instance.AddExp(_fighter.Data, expBonus, true);

        AchievementConsumables.AddConsumable(ConsumableType.XP);
        EventTracker.Instance.ItemActioned("FighterWindow", infoPrefabPath, consumableDef.type.ToString());
        TriggerUsedEvent(consumableDef.type, _fighter);
    }

    /// <summary>
    /// Returns null when usable, otherwise a localization key; max level blocks outright, final
    /// level blocks only once no remainder is left.
    /// </summary>
    public override string CanBeUsed(CityFighter _fighter)
    {
        string error = null;

        int nextLevelNeeded = _fighter.Data.GetNeededExpToNextLevel();
        int nextLevelRelative = _fighter.Data.GetRelativeExpToNextLevel();
        int nextLevelLeftValue = nextLevelRelative - nextLevelNeeded;

        // The max level was reached, nothing else to do
        if (_fighter.Data.IsMaxLevelReached())
        {
            error = ERROR_XP;
        }
        // If the final level is reached, give bonus only if the new ExpPoint doesn't exceeds the Exp for the next level
        else if (_fighter.Data.IsFinalLevelReached() && nextLevelLeftValue <= 0)
        {
            error = ERROR_XP;
        }

        return error;
    }
    #endregion
}
