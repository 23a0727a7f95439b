/*
 * Builds the online stack by hand on a fresh engine and checks sign-in, custom events with and
 * without a network, pushed messages and the forced-update rule. Wire first fills the static game
 * state that the backend reads, then adds the components, then calls Init. Whether the device
 * counts as online depends only on WebHosts.Folder. Tests that go through the service run frames
 * until their callback has stored a result.
 */
using System.Collections.Generic;
using System.IO;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

// The online manager as the game wires it: one object holding GFFOnlineManager, its InternetConnectionChecker
// and GameSparksManager, and a GameSparksUnity object that starts the SDK's platform on the frame loop.
public class OnlineManagerTests
{
    /// <summary>
    /// Returns the manager once Init has called back or ten frames have passed; Init's result is
    /// not checked, so tests that need a sign-in call FirstAuthentication themselves.
    /// </summary>
    static GFFOnlineManager Wire(bool internet)
    {
        Engine.Fresh();
        // GameFSM's own start-up stays off (its object is inactive): the backend reads its password, version and data.
        GameObject fsmObject = new GameObject("GameFSM");
        fsmObject.SetActive(false);
        GameFSM.Instance = fsmObject.AddComponent<GameFSM>();
        fsmObject.AddComponent<DoNewVersionOperations>();
        GameFSM.Instance.gamePWD = "pwd";
        GameFSM.Instance.gameVersion = "1.5.0";
        GameFSM.gameData = new GameData();
        GameFSM.gameData.SetNewUniqueDeviceId("device-1");
        GameFSM.liveData = new LiveData();
        GameFSM.userSaveGame = new UserLocalData();
        // A first start's user, as GameFSM.LoadAll makes it.
        GameFSM.userSaveGame.SetUserInfo(new UserInfo());
        GameFSM.userSaveGame.user.userID = new ElmeNex.Core.Utils.CryptedData<string>(string.Empty);

        // The device is online when the game's host answers the connection check.
        WebHosts.Folder = internet ? Path.Combine(Application.dataPath, "Web") : null;
        new GameObject("GameSparksUnity").AddComponent<GameSparksUnity>();
        GameObject online = new GameObject("OnlineManager");
        InternetConnectionChecker checker = online.AddComponent<InternetConnectionChecker>();
        online.AddComponent<GameSparksManager>();
        GFFOnlineManager manager = online.AddComponent<GFFOnlineManager>();
        manager.internetConnectionChecker = checker;
        manager.OnlineActivated = true;
        EngineLoop.RunFrames(2);

        // Null means Init has not called back yet; this is only the frame loop's stop condition.
        bool? initialized = null;
        manager.Init(result => initialized = result);
        EngineLoop.RunFrames(10, () => initialized != null);
        return manager;
    }

    [Fact]
    public void TheFirstLoginAuthenticatesTheDeviceAndGivesAPlayerIdAndLiftsAStoredBan()
    {
        GFFOnlineManager manager = Wire(true);
        // Both ban flags are set after Wire, so their being cleared can only come from
        // FirstAuthentication handling the answer.
        GameFSM.userSaveGame.banInfo = new BanInfo { banned = true };
        GameFSM.userSaveGame.GetUserInfo().banned = true;

        bool done = false, loggedIn = false;
        string userId = null;
        // Of the callback's seven values only success and the player id are kept; done stops the
        // frame loop as soon as the callback has run.
        manager.FirstAuthentication(false, null, false, (result, switched, newUser, id, forceCheck, maintenance, banned) =>
        {
            done = true;
            loggedIn = result;
            userId = id;
        });
        EngineLoop.RunFrames(10, () => done);

        Assert.True(loggedIn);
        Assert.False(string.IsNullOrEmpty(userId));
        Assert.Equal(userId, manager.m_CurrentLoggedPlayer.id);
        Assert.True(manager.IsReady());
        Assert.Null(manager.lastOnlineCheckResult);
        // The answer does not say banned: the ban kept from an earlier session is lifted.
        Assert.False(GameFSM.userSaveGame.banInfo.banned);
        Assert.False(GameFSM.userSaveGame.GetUserInfo().IsBanned());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ACustomEventIsAnsweredByTheServiceOnlyWhenTheDeviceIsOnline(bool internet)
    {
        // The callback fires both online and offline, and HasErrors is true exactly when offline:
        // internet false expects HasErrors true.
        GFFOnlineManager manager = Wire(internet);

        LogEventResponse answer = null;
        manager.AddBriefShield("defender-1", response => answer = response);
        EngineLoop.RunFrames(10, () => answer != null);

        Assert.NotNull(answer);
        Assert.Equal(!internet, answer.HasErrors);
        if (!internet)
        {
            // Offline, the first login fails at once and says why.
            bool loggedIn = true;
            // No frames run before the asserts, so when offline this callback must already have
            // run inside FirstAuthentication.
            manager.FirstAuthentication(false, null, false, (result, s, n, id, f, m, b) => loggedIn = result);
            Assert.False(loggedIn);
            Assert.Equal("NO_INTERNET", manager.lastOnlineCheckResult);
        }
    }

    [Fact]
    public void APushedOnlineMessageReachesItsListenersWithTheDeliveryIdAndABrokenOneIsDropped()
    {
        GFFOnlineManager manager = Wire(true);
        List<OnlineMessage> received = new List<OnlineMessage>();
        manager.AddOnlineMessageCallback(received.Add);

        OnlineMessage sent = new OnlineMessage { titleKey = "GIFT_TITLE", body = "{}", messageType = OnlineMessageType.TYPE_RECOVERY_DATA };
        Push("m-1", GFFSerializator<OnlineMessage>.Serialize(sent));
        Push("m-2", "not json");

        // The sent message had no id; m-1 comes from the push's messageId. The non-JSON push was
        // dropped without throwing.
        OnlineMessage message = Assert.Single(received);
        Assert.Equal("m-1", message.id);
        Assert.Equal("GIFT_TITLE", message.titleKey);
        Assert.Equal(OnlineMessageType.TYPE_RECOVERY_DATA, message.messageType);
    }

    static void Push(string messageId, string extra)
    {
        GSData data = new GSData(new Dictionary<string, object>
        {
            { "@class", ".ScriptMessage_ONLINE_MESSAGE_PUSH" },
            { "messageId", messageId },
            { "data", new Dictionary<string, object> { { "extra", extra } } }
        });
        new ScriptMessage_ONLINE_MESSAGE_PUSH(data).NotifyListeners();
    }

    /// <summary>
    /// Rows give the minimum version, the forced flag, the expected isRequired and the expected
    /// playForbidden, against the 1.5.0 set by Wire. 1.6.0 forced is required and forbidden, 1.6.0
    /// unforced is neither, 1.5.0 forced is required but not forbidden, and no settings gives
    /// neither.
    /// </summary>
    [Theory]
    [InlineData("1.6.0", "True", true, true)]
    [InlineData("1.6.0", "False", false, false)]
    [InlineData("1.5.0", "True", true, false)]
    [InlineData(null, null, false, false)]
    public void AForcedUpdateForbidsPlayOnlyBelowTheServersMinimumVersion(string minimum, string forced, bool required, bool forbidden)
    {
        Wire(true);
        Dictionary<string, object> settings = new Dictionary<string, object>();
        if (minimum != null) settings["AndroidGameVersion"] = minimum;
        if (forced != null) settings["AndroidForcedUpdate"] = forced;
        // Starting from true shows that the false rows are cleared by ReadUpdateInfoFromGSData
        // rather than left untouched.
        GameFSM.userSaveGame.updateInfo.playForbidden = true;

        GameSparksManager.Instance.ReadUpdateInfoFromGSData(new GSData(settings));

        Assert.Equal(required, GameFSM.userSaveGame.updateInfo.isRequired);
        Assert.Equal(forbidden, GameFSM.userSaveGame.updateInfo.playForbidden);
    }
}
