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
        Assert.Contains("  text  GladiatorShopWindow/shopGrp/hardCoinPack1/rewardText: \"+ 1200\"", told);
        int hardCoins = GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN);

        told = NewPlayer.Type("tap hardCoinPack1/buyButton", "screen");

        Assert.Contains("  text  PurchaseInfoWindow/msg: \"STORE_ERROR\"", told);
        Assert.Equal(hardCoins, GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN));
        Assert.False(ShopManager.Instance.PendingTransactions);
    }

    [Fact]
    public void TheShopsVipSubscriptionIsConfirmedAndLeftUnpaidSoThePlayerIsNoVip()
    {
        NewPlayer.InTheCity();

        List<string> told = NewPlayer.Type("tap addHardCoinsButton", "tap vipSubscription/buyButton", "tap subscriptionInfoWindow/buyButton", "screen");
        Assert.Contains("  text  GladiatorShopWindow/subscriptionConfirmationWindow/yesButton/label: \"_SUBSCRIBE\"", told);
        told = NewPlayer.Type("tap yesButton", "screen");

        Assert.Contains("  text  PurchaseInfoWindow/msg: \"STORE_ERROR\"", told);
        Assert.False(GameFSM.gameData.GetImVIP(false));
        Assert.False(CityHud.Instance.vipPlayer.activeInHierarchy);
    }

    [Fact]
    public void ThePiggyBankKeepsATenthOfTheHardCoinsEarnedAndSpentAndItsButtonOpensItsWindow()
    {
        // The statue tutorial gave the 50 hard coins its statue costs, and they were spent on it: 5 and 5 saved.
        NewPlayer.InTheCity();

        List<string> told = NewPlayer.Type("screen", "tap hardCoinsSavingsButton/button", "screen");

        Assert.Contains("  text  CityHud/Hud/hardCoinsSavingsButton/quantity: \"10\"", told);
        Assert.Contains("  touch CityHud/Hud/WINDOWS/hardCoinsSavingsWindow/closeButton", told);
    }
}
