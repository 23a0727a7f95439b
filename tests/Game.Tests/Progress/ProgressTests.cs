/*
 * Unit tests for four systems, each built by hand on a freshly reset engine: weighted loot draws
 * into a rewards registry, campaign results and difficulty unlocking, achievement progress and its
 * saved copy, and the stack of modal yes/no windows. Each test starts with Engine.Fresh and, where
 * needed, puts new GameData or user save data on GameFSM's static fields. The helpers set only the
 * fields the code under test reads. The tests then make the public calls in sequence and check
 * counts, states and events.
 */
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RewardsAndLootTests
{
    /// <summary>
    /// Builds one loot entry on its own GameObject with a StaticLootItem and a
    /// RewardCollectionMonobehavior (quantity 1), then adds it to the table's itemList.
    /// lootInfoPath is set to the name, the same string the test passes to AddItemChosen and
    /// FindItemPoppedCount.
    /// </summary>
    static StaticLootItem Item(StaticLootTable _table, string _name, float _chance, RewardSO _reward, Rarity _rarity)
    {
        GameObject go = new GameObject(_name);
        StaticLootItem item = go.AddComponent<StaticLootItem>();
        item.lootInfoPath = _name;
        item.baseChance = _chance;
        go.AddComponent<RewardCollectionMonobehavior>().reward = new RewardCollection(_reward) { quantity = 1, rarity = _rarity };
        _table.itemList.Add(item);
        return item;
    }

    [Fact]
    public void ATableGivesItsRewardsByTheirChancesFavoursWhatDroppedLeastAndListsTheRarestFirst()
    {
        Engine.Fresh();
        GameFSM.gameData = new GameData();
        StaticLootTable table = new GameObject("ChestTable").AddComponent<StaticLootTable>();
        OrbReward common = ScriptableObject.CreateInstance<OrbReward>();
        TintReward rare = ScriptableObject.CreateInstance<TintReward>();
        OrbReward never = ScriptableObject.CreateInstance<OrbReward>();
        Item(table, "Common", 1f, common, Rarity.R1);
        Item(table, "Rare", 1f, rare, Rarity.R4);
        Item(table, "Never", 0f, never, Rarity.R5);
        // "Common" has dropped so often that the next draws all go to "Rare".
        for (int i = 0; i < 100000; i++)
            GameFSM.gameData.AddItemChosen("ChestTable", "Common");

        RewardsRegistry registry = new RewardsRegistry();
        ChestRewardGenerator generator = new GameObject("Generator").AddComponent<ChestRewardGenerator>();
        // Draws 3 rewards from the table's GameObject into registry. The drop history recorded in
        // GameData steers which item each draw picks.
        generator.RegisterLootRewards(table.gameObject, 3, true, 1, Rarity.NONE, registry);

        // Common's 100000 recorded drops push every draw to Rare, and Never has chance 0. So
        // Rare's registry count, its popped count in GameData and its merged quantity (three
        // quantity-1 rewards summed under one key) all read 3.
        Assert.Equal(3, registry.GetNumberOfRewards(rare));
        Assert.Equal(3, GameFSM.gameData.FindItemPoppedCount("ChestTable", "Rare"));
        Assert.Equal(3, registry.GetRegisteredRewardIfExist<TintReward>()[rare].quantity);

        // Removing the 100000 Common drops evens the history, so the next 40 draws can land on
        // Common again. The registry total becomes 3 + 40 = 43.
        GameFSM.gameData.RemoveItemChosen("ChestTable", "Common", 100000);
        generator.RegisterLootRewards(table.gameObject, 40, true, 1, Rarity.NONE, registry);
        Assert.Equal(43, registry.GetTotalNumberOfRewards(false));
        // Never, with base chance 0, got none of the 43 draws.
        Assert.Equal(0, registry.GetNumberOfRewards(never));
        Assert.True(registry.GetNumberOfRewards(common) > 0);
        // Only Rare (R4) and Common (R1) are registered, and the R4 entry comes first, so
        // GetAllRewardsInOrder lists from rarest down.
        Assert.Equal(new[] { Rarity.R4, Rarity.R1 }, registry.GetAllRewardsInOrder().ConvertAll(r => r.rarity).ToArray());
    }
}

public class CampaignProgressTests
{
    /// <summary>
    /// Fills only the winner's id and the snapshot's difficulty. The match counts as won when that
    /// id equals the save's user id, "me" in the test below.
    /// </summary>
    static MatchResult Result(string _winnerId, MatchDifficulties _difficulty)
    {
        return new MatchResult { winner = new MatchResult.UserInfo { id = _winnerId }, matchSnapshot = new MatchSnapshot { difficulty = _difficulty } };
    }

    [Fact]
    public void AWonMissionKeepsItsBestStarsAndOpensTheNextDifficulty()
    {
        Engine.Fresh();
        GameFSM.gameData = new GameData();
        GameFSM.userSaveGame = new UserLocalData();
        // A won Result must name this id as its winner.
        GameFSM.userSaveGame.SetUserInfo(new UserInfo { userID = new CryptedData<string>("me") });
        // As the world map does for a new player: a fresh campaign with its first path unlocked.
        GameFSM.gameData.SetCampaignProgress(MapManager.DEFAULT_CAMPAIGN_ID, new GameProgress.CampaignProgress());
        GameFSM.gameData.UnlockCampaignPathIfNeeded(MapManager.DEFAULT_CAMPAIGN_ID, "Path 0");
        CampaignMatch match = ScriptableObject.CreateInstance<CampaignMatch>();
        match.name = "CampaignMatch_0_0-0";
        match.campaignId = MapManager.DEFAULT_CAMPAIGN_ID;
        match.pathId = "Path 0";
        GameProgress progress = GameFSM.gameData.progress;
        // Before any result, only NORMAL is open and HARD is DISABLED.
        Assert.Equal(GameProgress.CampaignMissionState.AVAILABLE, progress.IsDifficultyUnlocked(match, MatchDifficulties.NORMAL));
        Assert.Equal(GameProgress.CampaignMissionState.DISABLED, progress.IsDifficultyUnlocked(match, MatchDifficulties.HARD));

        // A loss (winner "foe") records nothing, so NORMAL still reads as not played.
        match.DoSavegameOperationsWhenMatchEnds(Result("foe", MatchDifficulties.NORMAL));
        Assert.False(match.IsAlreadyPlayed(MatchDifficulties.NORMAL));

        // HARD is won before NORMAL so the later, lower win must not replace the better result;
        // the stars stay at 2.
        match.DoSavegameOperationsWhenMatchEnds(Result("me", MatchDifficulties.HARD));
        match.DoSavegameOperationsWhenMatchEnds(Result("me", MatchDifficulties.NORMAL));
        Assert.Equal(2, match.GetResultsData().stars);
        // After the HARD win, HARD reads ALREADY_PLAYED, EPIC opens and HERO stays DISABLED: the
        // ladder opens one step past the best win.
        Assert.Equal(GameProgress.CampaignMissionState.ALREADY_PLAYED, progress.IsDifficultyUnlocked(match, MatchDifficulties.HARD));
        Assert.Equal(GameProgress.CampaignMissionState.AVAILABLE, progress.IsDifficultyUnlocked(match, MatchDifficulties.EPIC));
        Assert.Equal(GameProgress.CampaignMissionState.DISABLED, progress.IsDifficultyUnlocked(match, MatchDifficulties.HERO));
        Assert.True(match.IsAlreadyPlayed(MatchDifficulties.HARD));
    }
}

public class AchievementsTests
{
    /// <summary>
    /// Builds one enabled mission with a reward slot and a zero skip cost per target level. Its
    /// name and id are both WIN_COMBATS, the key IncreaseValue uses. It is added to achievements
    /// before Initialize runs, so the manager sees it.
    /// </summary>
    static AchievementsManager NewManager(out AchievementMission _mission, params float[] _targets)
    {
        _mission = ScriptableObject.CreateInstance<AchievementMission>();
        _mission.name = "WIN_COMBATS";
        _mission.achievementUniqueId = "WIN_COMBATS";
        _mission.targetQuantities = _targets;
        _mission.rewards = new RewardCollection[_targets.Length];
        for (int i = 0; i < _targets.Length; i++)
            _mission.rewards[i] = new RewardCollection();
        _mission.skipCost = new int[_targets.Length];
        _mission.achievementDependencies = new List<AchievementMission>();
        _mission.enabled = true;
        AchievementsManager manager = new GameObject("AchievementsManager").AddComponent<AchievementsManager>();
        manager.achievements.Add(_mission);
        manager.Initialize();
        return manager;
    }

    /// <summary>
    /// Runs with one level and with two, so the first level must behave the same whether or not a
    /// later level exists.
    /// </summary>
    [Theory]
    [InlineData(new float[] { 3f })]
    [InlineData(new float[] { 3f, 10f })]
    public void AValueReachingItsGoalUnlocksOnceAndTheLockIsSaved(float[] _targets)
    {
        Engine.Fresh();
        AchievementMission mission;
        AchievementsManager manager = NewManager(out mission, _targets);
        Assert.Same(manager, AchievementsManager.Instance);
        List<AchievementMission> unlocked = new List<AchievementMission>();
        manager.AchievementUnlockedEvent += m => unlocked.Add(m);

        manager.IncreaseValue("WIN_COMBATS", 1);
        Assert.Empty(unlocked);
        // 1 + 2 meets the target 3 exactly: the event fires once, on this call, and reward index 0
        // becomes pending.
        manager.IncreaseValue("WIN_COMBATS", 2);
        Assert.Equal(new[] { mission }, unlocked);
        Assert.Equal(0, mission.GetLastPendingReward());
        // While its reward waits, the mission takes no progress.
        manager.IncreaseValue("WIN_COMBATS", 1);
        Assert.Equal(3f, mission.GetAccumulatedQuantity());

        // The next start reads the saved progress back.
        Object.Destroy(manager.gameObject);
        // Unity destroys objects at the end of a frame, so one frame runs before the second
        // manager is built.
        EngineLoop.RunFrames(1);
        AchievementMission reloaded;
        NewManager(out reloaded, _targets);
        // The reloaded mission gets 3 and the pending reward 0 from the saved data, and still
        // takes no progress until that reward is claimed.
        Assert.Equal(3f, reloaded.GetAccumulatedQuantity());
        Assert.Equal(0, reloaded.GetLastPendingReward());
        AchievementsManager.Instance.IncreaseValue("WIN_COMBATS", 1);
        Assert.Equal(3f, reloaded.GetAccumulatedQuantity());
    }

    [Fact]
    public void AValuePassingItsGoalIsSavedAsTheGoal()
    {
        Engine.Fresh();
        AchievementMission mission;
        AchievementsManager manager = NewManager(out mission, 3f);
        // 5 against a target of 3: both the mission and the saved currentValue are held at 3.
        manager.IncreaseValue("WIN_COMBATS", 5);
        Assert.Equal(3f, mission.GetAccumulatedQuantity());
        Assert.Equal(3f, manager.SavedData.achievements["WIN_COMBATS"].currentValue);
    }

    [Fact]
    public void ALaterLevelReachedKeepsTheEarlierLevelsProgress()
    {
        Engine.Fresh();
        AchievementMission mission;
        AchievementsManager manager = NewManager(out mission, 3f, 10f);
        // Level 0 has no reward, so reaching it leaves nothing pending. Progress continues: 3 + 12
        // passes both targets and is held at 13, the sum 3 + 10, with level 1's reward pending.
        mission.rewards[0] = null;
        manager.IncreaseValue("WIN_COMBATS", 3);
        manager.IncreaseValue("WIN_COMBATS", 12);
        Assert.Equal(1, mission.GetLastPendingReward());
        Assert.Equal(13f, mission.GetAccumulatedQuantity());
        Assert.True(mission.IsCompleted(1));
    }

    [Fact]
    public void AGladiatorHiredPastTheFiftiethLevelCreditsItsMilestone()
    {
        Engine.Fresh();
        AchievementMission mission;
        NewManager(out mission, 3f);
        mission.name = "GLADIATOR_LEVEL_50";
        // A spear fighter hired at meta level 52, past 50, adds 1 to the mission named
        // GLADIATOR_LEVEL_50.
        AchievementGladiatorsLevel.OnGladiatorHired(new FighterData(new FighterData.LevelData { metaLvl = 52 }) { type = FighterTypes.SPEAR });
        Assert.Equal(1f, mission.GetAccumulatedQuantity());
    }
}

public class WindowTests
{
    /// <summary>
    /// Fills the background, texts and buttons while the GameObject is inactive, then activates it.
    /// Unity runs a component's Awake and OnEnable only on activation, so they see every field set.
    /// Yes and No are parented under the window; the background is not.
    /// </summary>
    static YesNoWindow NewWindow(string _name)
    {
        GameObject background = new GameObject("Background");
        background.AddComponent<Button>();
        background.AddComponent<RebornButton>();
        GameObject go = new GameObject(_name);
        go.SetActive(false);
        YesNoWindow window = go.AddComponent<YesNoWindow>();
        window.background = background;
        window.title = new GameObject("Title").AddComponent<Text>();
        window.body = new GameObject("Body").AddComponent<Text>();
        window.yesButton = new GameObject("Yes").AddComponent<RebornButton>();
        window.noButton = new GameObject("No").AddComponent<RebornButton>();
        window.yesButton.transform.SetParent(go.transform, false);
        window.noButton.transform.SetParent(go.transform, false);
        go.SetActive(true);
        return window;
    }

    [Fact]
    public void ClosingTheTopWindowBringsBackTheOneBelow()
    {
        Engine.Fresh();
        // The open windows are tracked through GFFWindow's static calls, so that tracking is reset
        // along with the engine.
        GFFWindow.Reset();
        YesNoWindow below = NewWindow("Below");
        YesNoWindow top = NewWindow("Top");
        // A freshly built window hides itself until opened.
        Assert.False(below.gameObject.activeSelf);

        below.Open(null, null, null, false);
        top.Open(null, null, null, false);
        // Opening a second window hides the one below it instead of showing both.
        Assert.False(below.gameObject.activeSelf);
        Assert.Same(top, GFFWindow.GetCurrentOpenedWindow());

        top.Close(true);
        Assert.False(top.IsOpened);
        Assert.True(below.gameObject.activeSelf);
        Assert.Same(below, GFFWindow.GetCurrentOpenedWindow());
        Assert.Equal(1, GFFWindow.GetOpenedWindows());
        below.Close(true);
        Assert.Equal(0, GFFWindow.GetOpenedWindows());
    }

    [Fact]
    public void AButtonHiddenUnderAnotherWindowKeepsTheClickListenersOtherScriptsGaveIt()
    {
        Engine.Fresh();
        GFFWindow.Reset();
        YesNoWindow below = NewWindow("Below");
        YesNoWindow top = NewWindow("Top");
        int clicks = 0;
        // A listener added from outside must survive the hide and restore of the window below.
        below.yesButton.Button.onClick.AddListener(() => clicks++);

        below.Open(null, null, null, false);
        top.Open(null, null, null, false);
        top.Close(true);
        below.yesButton.Button.onClick.Invoke();

        Assert.Equal(1, clicks);
    }

    [Fact]
    public void YesAndNoCallBackWithTheAnswerCloseAndRestoreTime()
    {
        Engine.Fresh();
        GFFWindow.Reset();
        YesNoWindow window = NewWindow("Confirm");
        List<bool> answers = new List<bool>();

        // An open confirmation sets timeScale to 0. A no answer passes false to the callback,
        // closes the window and sets timeScale back to 1; yes passes true.
        window.Open(a => answers.Add(a));
        Assert.Equal(0f, Time.timeScale);
        window.noButton.Button.onClick.Invoke();
        Assert.False(window.IsOpened);
        Assert.Equal(1f, Time.timeScale);

        window.Open(a => answers.Add(a));
        window.yesButton.Button.onClick.Invoke();
        Assert.Equal(new[] { false, true }, answers);
        Assert.Equal(0, GFFWindow.GetOpenedWindows());
    }
}
