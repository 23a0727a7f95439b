using System.Collections.Generic;
using Xunit;

// The rewards' jobs as a new player meets them in the city.
public class RewardsJobsTests
{
    [Fact]
    public void AfterTheFirstWonMissionTheCityAsksForALikeThatOpensThePageAndGivesAGift()
    {
        NewPlayer.InTheCity();

        Assert.Contains(NewPlayer.Liked, line => line.EndsWith("pendingGiftRewardsWindow/giftMsg: \"GIFT_RECEIVED_FROM\""));
        Assert.Contains(NewPlayer.Liked, line => line.StartsWith("Application.OpenURL: https://www.facebook.com/"));
        Assert.True(GameFSM.userSaveGame.facebookLike);
    }

    [Fact]
    public void ThePendingLikeGiftIsClaimedFromItsNotificationsChestOnTheNextStart()
    {
        NewPlayer.InTheCity();
        int hardCoins = GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN);

        List<string> told = NewPlayer.Type("tap pendingRewards/button", "tap areaToClickAndOpenChest", "wait 3", "screen");
        Assert.Contains(told, line => line.EndsWith("/value: \"+50\""));
        NewPlayer.Type("tap claimBtn", "wait 3");

        Assert.Equal(hardCoins + 50, GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN));
        Assert.Empty(GameFSM.gameData.pendingRewards);
    }

    [Fact]
    public void TheCityAsksTheServiceForTheInboxAndTheFlagsMessagesButtonOpensItEmptyAsTheServiceSendsNone()
    {
        List<string> logged = new List<string>();
        NewPlayer.InTheCity(logged);

        List<string> told = NewPlayer.Type("tap xBtn", "tap messagesAndSocailBtn", "screen");

        Assert.Contains(logged, line => line.EndsWith("GameSparks request: LogEventRequest GET_IMPORTANT_MESSAGES"));
        Assert.Contains(told, line => line.EndsWith("onlineMessageAndSocialWindow/closeButton"));
        Assert.Empty(OnlineMessagesController.Instance.Messages);
    }
}
