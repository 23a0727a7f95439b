using System.Collections.Generic;
using Xunit;

// The rewards' jobs as a new player meets them in the city.
public class RewardsJobsTests
{
    // The next mission played from the city and won; back in the city, the division's window closed.
    internal static readonly string[] WonMission =
    {
        "tap divisionChangeWindow/closeButton", "wait 3", "tap mapButton", "wait 5", "tap CampaignMatch_0_0-1 (CAMPAIGN)", "tap buyButton", "wait 5",
        "tap referenceFighterInfo/button", "tap Cell(0,-2)", "tap toCombatButton", "wait 60", "tap skipBtn", "wait 10",
        "tap divisionChangeWindow/closeButton", "wait 5", "screen",
    };

    [Fact]
    public void AWonMissionBringsTheLikeWindowWhoseLikeOpensThePageAndGivesAGiftChestClaimedForHardCoins()
    {
        List<string> logged = new List<string>();
        NewPlayer.InTheCity(logged);
        List<string> told = NewPlayer.Type(WonMission);
        Assert.Contains(told, line => line.EndsWith("likeFacebookWindow/hardcoinsRewardLabel: \"+50\""));

        told = NewPlayer.Type("tap facebookLikeRebornButton", "wait 3", "screen", "tap areaToClickAndOpenChest", "wait 3", "screen");
        Assert.Contains(logged, line => line == "Application.OpenURL: https://www.facebook.com/examplegamepage/");
        Assert.Contains(told, line => line.EndsWith("pendingGiftRewardsWindow/giftMsg: \"You received a gift!\""));
        Assert.Contains(told, line => line.EndsWith("Type:Hard Reward Quantity:50 Rarity:R5 Claimed:False/value: \"+50\""));
        NewPlayer.Type("tap claimBtn", "wait 3");

        Assert.Equal(50, GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN));
        Assert.Empty(GameFSM.gameData.pendingRewards);
        Assert.True(GameFSM.userSaveGame.facebookLike);
    }

    [Fact]
    public void TheLikeWindowClosedUnlikedTheRateWindowFollowsAndItsRateOpensTheStorePageForGood()
    {
        List<string> logged = new List<string>();
        NewPlayer.InTheCity(logged);
        NewPlayer.Type(WonMission);

        List<string> told = NewPlayer.Type("tap likeFacebookWindow/closeButton", "wait 3", "screen");
        Assert.Contains(told, line => line.EndsWith("rateWindow/rateBtn"));
        NewPlayer.Type("tap rateBtn", "wait 3");

        Assert.Contains(logged, line => line.StartsWith("Application.OpenURL: https://play.google.com/store/apps/details?id="));
        Assert.False(GameFSM.userSaveGame.facebookLike);
        Assert.True(GameFSM.userSaveGame.rateThisApp);
    }

    [Fact]
    public void TheCityAsksTheServiceForTheInboxAndTheFlagsMessagesButtonOpensItEmptyAsTheServiceSendsNone()
    {
        List<string> logged = new List<string>();
        NewPlayer.InTheCity(logged);

        List<string> told = NewPlayer.Type("tap divisionChangeWindow/closeButton", "wait 3", "tap xBtn", "tap messagesAndSocailBtn", "screen");

        Assert.Contains(logged, line => line.EndsWith("GameSparks request: LogEventRequest GET_IMPORTANT_MESSAGES"));
        Assert.Contains(told, line => line.EndsWith("onlineMessageAndSocialWindow/closeButton"));
        Assert.Empty(OnlineMessagesController.Instance.Messages);
    }

    [Fact]
    public void TheGoldAMineBringsCompletesTheGoldAchievementWhoseRewardIsClaimedFromTheFlagsLog()
    {
        NewPlayer.InTheCity();
        List<string> told = NewPlayer.Type("tap divisionChangeWindow/closeButton", "wait 3", "tap xBtn", "tap logBtn", "wait 2", "screen", "tap achievementWindow/closeButton");
        Assert.Contains(told, line => line.EndsWith("achievement/howMany: \"15/20\""));
        Assert.DoesNotContain(told, line => line.EndsWith("achievement/btnReclaim"));

        NewPlayer.Type("tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#5", "tap okButton", "wait 30", "tap GoldMine",
            "tap Floor", "wait 3600", "tap GoldMine", "wait 3");
        told = NewPlayer.Type("tap xBtn", "tap logBtn", "wait 2", "tap btnReclaim", "wait 3", "screen");
        Assert.Equal(20, GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN));
        Assert.Contains(told, line => line.EndsWith("achievement/howMany: \"20/1000\""));
        Assert.Contains(told, line => line.EndsWith("achievement/revenue: \"50\""));
    }
}
