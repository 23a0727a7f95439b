using System.Collections.Generic;
using Xunit;

// The live event's carnival, from the new player's city, on the servers' answer files of the README's example
// (stubs/GameSparks/Answers/carnival): its city piece, and its season merchant's chests opened with the season's keys.
public class CarnivalJobsTests
{
    static int Keys => GFFResourcesManager.Instance.GetResource(ResourceTypes.CHRISTMAS_REGULAR_KEY);

    [Fact]
    public void TheCarnivalsCityStandsInTheCityWhoseSeasonMerchantOpensAChestForTheSeasonsKeyBoughtWithHardCoins()
    {
        LiveEventJobsTests.InTheCityAnswering("carnival");
        List<string> told = NewPlayer.Type("wait 5", "tap divisionChangeWindow/closeButton", "wait 3", "tap singlePlayerEventInfoWindow/closeButton",
            "wait 2", "screen");
        Assert.Contains(told, line => line.EndsWith("touch SeasonEventPlaceHolder/ChristmasCity/SeasonEventMerchant"));
        Assert.Contains(told, line => line.EndsWith("touch SeasonEventPlaceHolder/ChristmasCity/SeasonEventSpin"));
        // The live-event manager's configurator loaded the carnival's assets.
        Assert.NotNull(LiveEventManager.Instance.currentEvent.GetCarnival().SpinConfiguratorSO);

        // The merchant's small chest opens with a key; with none, it is refused.
        told = NewPlayer.Type("tap SeasonEventMerchant", "tap specialButton", "wait 2", "tap smallChest/openButton/buyButton", "screen");
        Assert.Contains(told, line => line.EndsWith("seasonEventMerchantWindow/smallChest/value: \"x 0\""));
        Assert.Contains(told, line => line.EndsWith("ErrorMessage: \"You need more keys to open this chest.\""));

        // The rock cleared gives 20 hard coins; a key is bought for 10 of them and opens the chest: its weapon and potion.
        NewPlayer.Type("tap seasonEventMerchantWindow/closeButton", "wait 2", "tap Rock", "tap obstacleSelectedButtons", "tap resourcesButton", "wait 60",
            "tap SeasonEventMerchant", "tap specialButton", "wait 2", "tap smallChest/buyButton", "wait 1", "tap buyHardWindow/hardButton/buyHardButton", "wait 2");
        Assert.Equal(1, Keys);
        Assert.Equal(10, GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN));
        int potions = GameFSM.gameData.inventoryConsumable.GetAllItems().Count;
        told = NewPlayer.Type("tap smallChest/openButton/buyButton", "wait 3", "tap areaToClickAndOpenChest", "wait 2", "tap areaToClickAndOpenChest",
            "wait 2", "tap areaToClickAndOpenChest", "wait 2", "screen");
        Assert.Equal(0, Keys);
        Assert.Contains(told, line => line.EndsWith("/nameTxt: \"Healing potion\""));
        NewPlayer.Type("tap claimBtn", "wait 2");
        Assert.Equal(potions + 1, GameFSM.gameData.inventoryConsumable.GetAllItems().Count);
    }
}
