using System;
using System.Collections.Generic;

/// <summary>
/// What the analytics keep between sessions (EventTracker.AnalyticsData, saved with the game):
/// tutorial step and fighter level-up dates, combats played and the purchase flags events carry.
/// </summary>
public class UserAnalyticsData
{
    public Dictionary<string, DateTime> tutorialStepDate = new Dictionary<string, DateTime>();
    public Dictionary<string, DateTime> fightersLevelUpDate = new Dictionary<string, DateTime>();
    public int numCombats;
    /// <summary>Set by a purchase; the next event that reports it clears it.</summary>
    public bool recentPurchase;
    /// <summary>True until the first purchase has been reported.</summary>
    public bool FirstPurchaseDate = true;
    public string LatestBoughtProductId;
    /// <summary>True until the first action after the tutorial has been reported.</summary>
    public bool firstActionAfterTutorial = true;

    public bool ConsumeRecentPurchase()
    {
        bool result = recentPurchase;
        recentPurchase = false;
        return result;
    }

    public bool ConsumeFirstActionAfterTutorial()
    {
        bool result = firstActionAfterTutorial;
        firstActionAfterTutorial = false;
        return result;
    }

    public void RegisterFighterLevelUpDate(FighterData _fighter)
    {
        fightersLevelUpDate[_fighter.id] = DateTime.UtcNow;
    }
}
