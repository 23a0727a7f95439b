using System;
using System.Collections.Generic;
using Xunit;

// A season's combats, from the new player's city, on the answer files of the README's example
// (stubs/GameSparks/Answers/season-combats): a live event whose live matches are random, drawn each day from its collection.
public class SeasonCombatsTests
{
    [Fact]
    public void ASeasonsWindowListsTheDaysCombatsOneFoughtGivesItsRewardsAndBeforeItsStartItOffersNoFight()
    {
        LiveEventJobsTests.InTheCityAnswering("season-combats");
        List<string> told = NewPlayer.Type("wait 5", "tap divisionChangeWindow/closeButton", "wait 3", "tap singlePlayerEventInfoWindow/nextButton",
            "wait 5", "tap EventPoint/Arena Season", "wait 2", "screen");
        // The event's window without lives shows the season's frame: the day's two combats, none fought yet.
        Assert.Contains(told, line => line.EndsWith("seasonWithoutCarnivalCombatFrame/combatsCounter: \"0\""));
        Assert.Contains(told, line => line.EndsWith("seasonWithoutCarnivalCombatFrame/totalCombats: \"2\""));
        int hardCoins = GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN);

        // Its fight, won, gives the season's 5 hard coins; once its chests' three keys are spent, their exit goes to the city.
        told = NewPlayer.Type("tap combatButton/buyButton", "wait 5", "tap referenceFighterInfo/button", "tap Cell(0,-2)", "tap toCombatButton",
            "wait 60", "screen");
        Assert.Contains(told, line => line.EndsWith("EndGameWindow/fixedRewardsParent/Hard Reward/quantityLabel: \"5\""));
        NewPlayer.Type("tap skipBtn", "wait 5", "tap chest1/Chest", "wait 5", "tap chest2/Chest", "wait 5", "tap chest3/Chest", "wait 5",
            "tap checkpointExitButton", "wait 5");
        Assert.Equal(hardCoins + 5, GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN));
        Assert.Equal(0, GameFSM.gameData.GetLiveEventData(LiveEventManager.Instance.currentEvent.GetEventDataID()).stageIndex);

        // A season not yet started (it lasts 400 days and ends in 402): its window counts down to its start, with no fight.
        string end = DateTime.UtcNow.AddDays(402).ToString("yyyy-MM-dd");
        LiveEventJobsTests.InTheCityAnswering("season-combats", json => json.Replace("LiveEvents#2027-12-31", "LiveEvents#" + end));
        told = NewPlayer.Type("wait 5", "tap divisionChangeWindow/closeButton", "wait 3", "tap singlePlayerEventInfoWindow/nextButton", "wait 5",
            "tap EventPoint/Arena Season", "wait 2", "screen");
        Assert.Contains(told, line => line.Contains("singlePlayerEventWindow/seasonEventPreviewDateValue: \"1d "));
        Assert.DoesNotContain(told, line => line.Contains("singlePlayerEventWindow/combatButton"));
    }
}
