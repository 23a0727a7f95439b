using System.Collections.Generic;
using Xunit;

// The shop's jobs as a new player does them by touches, from the city's HUD.
public class ShopJobsTests
{
    [Fact]
    public void TheHudsHardCoinsButtonOpensTheShopWhosePackTheStoreLeavesUnpaidGrantingNothing()
    {
        NewPlayer.InTheCity();
        List<string> told = NewPlayer.Type("tap addHardCoinsButton", "screen");
        Assert.Contains(told, line => line.EndsWith("shopGrp/hardCoinPack1/rewardText: \"+ 1200\""));
        int hardCoins = GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN);

        told = NewPlayer.Type("tap hardCoinPack1/buyButton", "screen");

        Assert.Contains(told, line => line.EndsWith("msg: \"STORE_ERROR\""));
        Assert.Equal(hardCoins, GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN));
        Assert.False(ShopManager.Instance.PendingTransactions);
    }

    [Fact]
    public void TheShopsVipSubscriptionIsConfirmedAndLeftUnpaidSoThePlayerIsNoVip()
    {
        NewPlayer.InTheCity();

        List<string> told = NewPlayer.Type("tap addHardCoinsButton", "tap vipSubscription/buyButton", "tap subscriptionInfoWindow/buyButton", "screen");
        Assert.Contains(told, line => line.EndsWith("subscriptionConfirmationWindow/yesButton/label: \"_SUBSCRIBE\""));
        told = NewPlayer.Type("tap yesButton", "screen");

        Assert.Contains(told, line => line.EndsWith("msg: \"STORE_ERROR\""));
        Assert.False(GameFSM.gameData.GetImVIP(false));
        Assert.False(CityHud.Instance.vipPlayer.activeInHierarchy);
    }

    [Fact]
    public void ThePiggyBankKeepsATenthOfTheHardCoinsEarnedAndSpentAndItsButtonOpensItsWindow()
    {
        // The statue lesson gave the 50 hard coins its statue costs, and they were spent on it: 5 and 5 saved.
        NewPlayer.InTheCity();

        List<string> told = NewPlayer.Type("screen", "tap hardCoinsSavingsButton/button", "screen");

        Assert.Contains(told, line => line.EndsWith("hardCoinsSavingsButton/quantity: \"10\""));
        Assert.Contains(told, line => line.EndsWith("hardCoinsSavingsWindow/closeButton"));
    }
}
