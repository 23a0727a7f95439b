/*
 * Covers the shop's jobs as a new player does them, typed as touches through NewPlayer.Type, whose
 * returned lines report what each screen shows. Balances are read from the resource manager before
 * and after each action. The store leaves both the hard-coin pack and the VIP subscription unpaid,
 * so neither coins nor VIP status follow. The piggy bank button shows what has been saved. A
 * building's lack is first refused for too few coins and later paid once an achievement's coins
 * arrive. Two tests instead build single components on a fresh engine: an offer scroll rolling
 * from a tint-only table, and an attribution gift that was already claimed.
 */
using System.Collections.Generic;
using UnityEngine;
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
        // The balance is read before the buy, so the later assertion shows that the failed
        // purchase left it unchanged.
        int hardCoins = GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN);

        told = NewPlayer.Type("tap hardCoinPack1/buyButton", "screen");

        Assert.Contains(told, line => line.EndsWith("msg: \"The store could not complete the purchase.\""));
        Assert.Equal(hardCoins, GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN));
        // No transaction may stay pending after the store's failure, or the next purchase would
        // find the shop still busy.
        Assert.False(ShopManager.Instance.PendingTransactions);
    }

    [Fact]
    public void TheShopsVipSubscriptionIsConfirmedAndLeftUnpaidSoThePlayerIsNoVip()
    {
        NewPlayer.InTheCity();

        List<string> told = NewPlayer.Type("tap addHardCoinsButton", "tap vipSubscription/buyButton", "tap subscriptionInfoWindow/buyButton", "screen");
        Assert.Contains(told, line => line.EndsWith("subscriptionConfirmationWindow/yesButton/label: \"Subscribe\""));
        told = NewPlayer.Type("tap yesButton", "screen");

        Assert.Contains(told, line => line.EndsWith("msg: \"The store could not complete the purchase.\""));
        // The game data's VIP flag and the HUD's VIP badge are both checked, since the unpaid
        // subscription must change neither.
        Assert.False(GameFSM.gameData.GetImVIP(false));
        Assert.False(CityHud.Instance.vipPlayer.activeInHierarchy);
    }

    [Fact]
    public void ThePiggyBankKeepsATenthOfTheHardCoinsEarnedAndSpentAndItsButtonOpensItsWindow()
    {
        // The statue lesson gave the 50 hard coins its statue costs, and they were spent on it: 5 and 5 saved.
        NewPlayer.InTheCity();

        // The first screen shows the HUD button's quantity and the second shows the window the tap
        // opened; Type collects the lines of both.
        List<string> told = NewPlayer.Type("screen", "tap hardCoinsSavingsButton/button", "screen");

        Assert.Contains(told, line => line.EndsWith("hardCoinsSavingsButton/quantity: \"10\""));
        Assert.Contains(told, line => line.EndsWith("hardCoinsSavingsWindow/closeButton"));
    }

    [Fact]
    public void WhatABuildingLacksIsPaidInHardCoinsAndTooFewSendThePlayerToTheShopPayingNothing()
    {
        NewPlayer.InTheCity();
        // A gold mine takes the one building slot, then a warehouse wants more gold and wood than the player has.
        string[] warehouse = { "tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#8", "tap okButton", "wait 2", "screen" };
        NewPlayer.Type("tap divisionChangeWindow/closeButton", "wait 3", "tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#5", "tap okButton", "wait 2");
        // The same warehouse touches are replayed after the achievement, so both prompts come from
        // the same construction entry.
        List<string> told = NewPlayer.Type(warehouse);
        Assert.Contains(told, line => line.EndsWith("buyHardWindowWithBecomeVIP/messageTxt: \"Finish the work on Gold Mine and buy the resources to build Warehouse?\""));
        Assert.Contains(told, line => line.EndsWith("buyHardWindowWithBecomeVIP/hardButton/hardCostLabel: \"12\""));

        // The player holds 0 hard coins, so the 12 asked cannot be paid; the shop opens instead,
        // and the balances below show nothing was spent.
        told = NewPlayer.Type("tap buyHardButton", "screen");
        Assert.Contains(told, line => line.EndsWith("GladiatorShopWindow/closeBtn"));
        Assert.Equal(0, GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN));
        Assert.Equal(925, GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
        // Savings stay at the 10 from the statue lesson, because no coins moved.
        Assert.Equal(10, HardCoinsSavingsController.Instance.GetSavings());

        // The mine built and its gold collected reach the gold achievement, whose 20 hard coins pay for the warehouse's lack.
        NewPlayer.Type("tap GladiatorShopWindow/closeBtn", "wait 30", "tap GoldMine", "tap Floor", "wait 3600", "tap GoldMine", "wait 3",
            "tap xBtn", "tap logBtn", "wait 2", "tap btnReclaim", "wait 3", "tap achievementWindow/closeButton", "wait 2");
        told = NewPlayer.Type(warehouse);
        Assert.Contains(told, line => line.EndsWith("buyHardWindow/messageTxt: \"You lack the resources to build Warehouse. Buy them with hard coins?\""));
        // The price is now 11, against the 12 of the first prompt.
        Assert.Contains(told, line => line.EndsWith("buyHardWindow/hardButton/hardCostLabel: \"11\""));
        told = NewPlayer.Type("tap buyHardButton", "wait 2", "screen");

        // The 11 are paid, the warehouse paid for stays placed, and gold and wood are bought up to what the storage holds.
        Assert.Contains(told, line => line.EndsWith("touch Warehouse"));
        // Worked numbers: the achievement's 20 hard coins less the 11 paid leave 9, and gold and
        // wood each reach 1000.
        Assert.Equal(9, GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN));
        Assert.Equal(1000, GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
        Assert.Equal(1000, GFFResourcesManager.Instance.GetResource(ResourceTypes.WOOD));
    }

    [Fact]
    public void AnOffersItemsScrollKeepsNoneOfTheRewardsItRollsThatAreNoItems()
    {
        Engine.Fresh();
        var tints = new GameObject("Tints").AddComponent<TintRewardCollectionMonobehavior>();
        tints.reward = new RewardCollection();
        // The table holds a single tint reward, which is no item, so anything the scroll rolls
        // from it must be dropped.
        Engine.Set(tints, "m_tints", new[] { ScriptableObject.CreateInstance<TintReward>() });
        var scroll = new GameObject("scroll").AddComponent<GameOfferItemsScroll>();
        scroll.randomReward = new RandomReward { table = tints.gameObject };
        scroll.numberOfDiferentsItems = 1;

        scroll.Initialize(new ChestReward.ChestRewardInfo());

        Assert.Empty(scroll.itemsPaths);
        // A single result means the scroll's roll left no further reward collection in the scene.
        Assert.Single(Object.FindObjectsOfType<RewardCollectionMonobehavior>());
    }

    // The attribution gift, once claimed, is not asked for nor given again.
    [Fact]
    public void AClaimedAttributionGiftStaysClaimedWhenTheGiftIsAskedForAgain()
    {
        Engine.Fresh();
        GameFSM.gameData = new GameData { isClaimedAttributionGift = true };
        // The value stays null until the callback runs, so the later Assert.Equal(true) also
        // proves that the callback was called.
        bool? answered = null;

        new GameObject("ShopOffersManager").AddComponent<ShopOffersManager>().DownloadAtributionGift(_result => answered = _result);

        Assert.True(GameFSM.gameData.isClaimedAttributionGift);
        Assert.Equal(true, answered);
    }
}
