using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ClanWarsTests
{
    // The most tokens a clan war can give follow the tier that the player's clan size puts it in.
    [Theory]
    [InlineData(5, 3, 1)]
    [InlineData(10, 4, 2)]
    [InlineData(19, 4, 2)]
    [InlineData(20, 5, 3)]
    public void TheWarPrizeCapFollowsTheClanSizeTier(int members, int bronze, int gold)
    {
        Engine.Fresh();
        // The player's saved data, which joining a clan writes the clan's name and banner to.
        GameFSM.gameData = new GameData();
        GameFSM.userSaveGame = new UserLocalData();
        GameFSM.userSaveGame.SetUserInfo(new UserInfo());
        GameFSM.userSaveGame.user.userID = new ElmeNex.Core.Utils.CryptedData<string>("m0");
        var online = new GameObject("OnlineManager");
        online.AddComponent<InternetConnectionChecker>();
        online.AddComponent<GameSparksManager>();
        online.AddComponent<GFFOnlineManager>();
        ClanWarsManager manager = new GameObject("ClanWarsManager").AddComponent<ClanWarsManager>();

        var clan = new Clan();
        for (int i = 0; i < members; i++)
            clan.members.Add(new ClanMember("m" + i, "m" + i, true, ClanRole.Regular, 0, 1, 0, 0, 0f, false));
        Clan.Current = clan;
        try
        {
            Assert.Equal(bronze, manager.GetMaxWinningResources(ResourceTypes.TOKEN_MULTIPLAYER_WOOD));
            Assert.Equal(gold, manager.GetMaxWinningResources(ResourceTypes.TOKEN_MULTIPLAYER_GOLD));
        }
        finally
        {
            Clan.Current = null;
        }
    }
}
