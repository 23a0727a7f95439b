using System.Collections.Generic;
using System.Linq;
using Xunit;

// The carnival's spin, from the new player's city on the README's carnival answer files: the festival's chain won for
// its ticket, the gear lesson its chests bring played, then the spin building's wheel spun to its prize.
public class SeasonSpinTests
{
    [Fact]
    public void ATicketBuysASpinWhosePrizeIsCollectedAndWithNoTicketLeftTheSpinIsRefused()
    {
        LiveEventJobsTests.InTheCityAnswering("carnival");
        string[] fight = { "tap referenceFighterInfo/button", "tap Cell(0,-2)", "tap toCombatButton", "wait 60", "tap skipBtn", "wait 5",
            "tap chest1/Chest", "wait 5", "tap chest2/Chest", "wait 5", "tap chest3/Chest", "wait 5", "tap MultiChestsRewardsWindow/nextButton", "wait 10" };
        NewPlayer.Type(new[] { "wait 5", "tap divisionChangeWindow/closeButton", "wait 3", "tap singlePlayerEventInfoWindow/nextButton", "wait 5",
            "tap EventPoint/Gladiator Festival", "wait 2", "tap m_combatButton/buyButton", "wait 5" }.Concat(fight).Concat(fight).ToArray());
        Assert.Equal(1, GFFResourcesManager.Instance.GetResource(ResourceTypes.CHRISTMAS_SPECIAL_TICKET));
        // Back in the city, the gear lesson for the chests' weapon: the weapon the list shows is drawn at random.
        List<string> told = NewPlayer.Type("tap nextButton", "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "tap rightItem/btn", "screen");
        string weapon = told.Single(line => line.Contains("/itemsOverlay/") && line.EndsWith("/btn")).Split('/').Reverse().ElementAt(1);
        NewPlayer.Type("tap " + weapon + "/btn", "wait 1", "tap nextButton");
        int gold = GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD), hardCoins = GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN);

        // The ticket buys a spin; the wheel swiped turns and stops on one of its round's two prizes, which the chest gives.
        told = NewPlayer.Type("tap SeasonEventSpin", "wait 2", "tap specialButton", "wait 2", "tap startSpinButton/buyButton", "wait 3",
            "drag prizeTypeImage#1 prizeTypeImage#2", "wait 10", "screen");
        Assert.Equal(0, GFFResourcesManager.Instance.GetResource(ResourceTypes.CHRISTMAS_SPECIAL_TICKET));
        string prize = told.Single(line => line.Contains("seasonEventSpinWindow/rewardsContent/spinRewardTemplate/amountText"));
        NewPlayer.Type("tap collectButton", "wait 3", "tap areaToClickAndOpenChest", "wait 3", "tap areaToClickAndOpenChest", "wait 3", "tap claimBtn", "wait 2");
        if (prize.EndsWith("\"x100\""))
            Assert.Equal(gold + 100, GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
        else
            Assert.Equal(hardCoins + 5, GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN));

        // No ticket left: the spin is refused.
        told = NewPlayer.Type("tap SeasonEventSpin", "wait 2", "tap specialButton", "wait 2", "tap startSpinButton/buyButton", "screen");
        Assert.Contains(told, line => line.EndsWith("ErrorMessage: \"You need a ticket to spin the wheel.\""));
    }
}
