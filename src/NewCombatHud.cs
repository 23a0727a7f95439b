using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class is the HUD manager of a combat (the in-battle user interface).
/// </summary>
public partial class NewCombatHud : MonoBehaviour
{
    /// <summary>
    /// Instantiates the UI windows and creates the FSM of the combat HUD.
    /// </summary>
    private void Awake()
    {
        // Each serialized prefab field is replaced by its instance, parented under this HUD; after
        // Awake these fields point to the instances.
        endGameWindow = InstantiateUIPrefab(endGameWindow);
        chestRewardsWindow = InstantiateUIPrefab(chestRewardsWindow);
        multiChestsRewardsWindow = InstantiateUIPrefab(multiChestsRewardsWindow);
        bossPresentation = InstantiateUIPrefab(bossPresentation);
        buyHardWindow = InstantiateUIPrefab(buyHardWindow);
        errorInfoWindow = InstantiateUIPrefab(errorInfoWindow);
        selectPowerUpWindow = InstantiateUIPrefab(selectPowerUpWindow);
        m_giveOrderControllerUi = GetComponent<DragToGiveOrderController>();

        Fsm = FSM.CreateFSM(this);
        // Every HUD state must be registered here before any Fsm.ChangeState call in the handlers
        // below.
        Fsm.AddFSMState(new FSM.FSMState[] { exploringState, placeFightersState, multiplayerEventConfigState, multiplayerState, combatState, applyingSkillState, gameOverState, introState, replayIdleState, replayState, nextRoundState, selectpowerUpState, emptyState });

        // Initialize unsubscribes itself, so the order system lines controller is set up once per
        // scene load; OnDisable also removes it if the scene never loaded.
        GameFSM.SceneInitialized += Initialize;
        speedButton.gameObject.SetActive(false);
        tacticViewText.gameObject.SetActive(false);
        hardCoinsBar.gameObject.SetActive(false);

        // Reads the current hard coin amount right away so the bar has a value before it is shown.
        UpdateHardCoins();

        achievementUnlockedPrefab = Instantiate(achievementUnlockedPrefab);
        achievementUnlockedPrefab.gameObject.transform.SetParent(transform, false);
    }

    /// <summary>
    /// Method for instantiate ui prefabs and set them as this gameobject hierarchy
    /// </summary>
    /// <typeparam name="T">MonoBehaviour to be instantiated</typeparam>
    /// <param name="_originalPrefab">Prefab of the ui</param>
    /// <returns>Instance of the prefab</returns>
    private T InstantiateUIPrefab<T>(T _originalPrefab) where T : MonoBehaviour
    {
        T prefab = Instantiate(_originalPrefab);
        prefab.transform.SetParent(transform, false);
        return prefab;
    }

    /// <summary>
    /// Subscription to static/global events.
    /// </summary>
    public void OnEnable()
    {
        // The HUD starts hidden each time it is enabled; the state changes turn the needed parts
        // back on.
        ToggleCombatPanel(false, false);

        fightersInfoPanel.gameObject.SetActive(false);
        surrenderButton.gameObject.SetActive(false);
        placeFightersState.recordCombatButton.gameObject.SetActive(false);
        placeFightersState.arButton.gameObject.SetActive(false);

        CombatManager.Instance.OnFighterAdded += HandleOnFighterAdded;
        CombatManager.Instance.OnFighterRemoved += HandleOnFighterRemoved;
        CombatManager.Instance.OnShowingResults += HandleOnGameFinishes;
        CombatManager.Instance.OnShowingChest += HandleOnShowingChest;
        CombatManager.Instance.OnShowingMultiChests += HandleOnShowingMultiChests;
        CombatManager.Instance.Fsm.OnStateChange += ListenCombatStateChanges;
        CombatManager.Instance.SkillsManager.OnSkillApplied += HandleOnSkillApplied;
        CombatManager.Instance.SkillsManager.OnPassiveSkillApplied += HandleOnPassiveSkillApplied;

        CombatManager.Instance.skillPointsManagerPlayer.OnPointsModified += HandleOnPointsModified;

        //Combat enablers
        CombatManager.Instance.OnExit += HandleOnCombatExit;
        speedButton.OnClickEvent += SpeedButtonClicked;
        surrenderButton.OnClickEvent += SurrenderButtonCliked;
        addHardCoinsButton.OnClickEvent += OpenBuyDiamondsWindow;

        //To update resources and get new achievements.
        GFFResourcesManager.Instance.OnResourcesModified += HandleOnResourcesModified;
        AchievementsManager.Instance.AchievementUnlockedEvent += HandleOnUnlockedAchievement;
    }

    /// <summary>
    /// Unsubscription to static/global events.
    /// </summary>
    public void OnDisable()
    {
        //unsubscription to Initialize the hud when the scene is loaded.
        GameFSM.SceneInitialized -= Initialize;

        // The combat manager may already be gone when the HUD is disabled, so its events are
        // unsubscribed only when it still exists.
        if (CombatManager.Instance != null)
        {
            CombatManager.Instance.OnFighterAdded -= HandleOnFighterAdded;
            CombatManager.Instance.OnFighterRemoved -= HandleOnFighterRemoved;
            CombatManager.Instance.OnShowingResults -= HandleOnGameFinishes;
            CombatManager.Instance.OnShowingChest -= HandleOnShowingChest;
            CombatManager.Instance.OnShowingMultiChests -= HandleOnShowingMultiChests;
            CombatManager.Instance.skillPointsManagerPlayer.OnPointsModified -= HandleOnPointsModified;
            CombatManager.Instance.Fsm.OnStateChange -= ListenCombatStateChanges;
            CombatManager.Instance.SkillsManager.OnSkillApplied -= HandleOnSkillApplied;
            CombatManager.Instance.SkillsManager.OnPassiveSkillApplied -= HandleOnPassiveSkillApplied;
            CombatManager.Instance.OnExit -= HandleOnCombatExit;
        }

        //unsubscription button
        speedButton.OnClickEvent -= SpeedButtonClicked;
        surrenderButton.OnClickEvent -= SurrenderButtonCliked;
        addHardCoinsButton.OnClickEvent -= OpenBuyDiamondsWindow;

        //unsubscription to update resources and new achievements.
        GFFResourcesManager.Instance.OnResourcesModified -= HandleOnResourcesModified;
        if (AchievementsManager.Instance != null)
            AchievementsManager.Instance.AchievementUnlockedEvent -= HandleOnUnlockedAchievement;
    }

    /// <summary>
    /// Initializes the order system lines controller once the scene is loaded.
    /// </summary>
    /// <param name="_user">The active user.</param>
    private void Initialize(UserInfo _user)
    {
        // Unsubscribes before the work so later scene load events do not initialize the controller
        // again.
        GameFSM.SceneInitialized -= Initialize;

        OrderSystemLinesController _orderSystemLinesController = GetComponent<OrderSystemLinesController>();

        if(_orderSystemLinesController != null)
        {
            _orderSystemLinesController.Initialize(this);
        }
    }


    /// <summary>
    /// CombatManger state manager.
    /// </summary>
    /// <param name="_oldState">The old state.</param>
    /// <param name="_newState">The new state.</param>
    private void ListenCombatStateChanges(FSM.FSMState _oldState, FSM.FSMState _newState)
    {
        // Each branch maps a state of the combat manager's FSM to the matching HUD state; a combat
        // manager state with no branch leaves the HUD state unchanged.
        if(_newState == CombatManager.Instance.lastDeathState)
        {
            // The fighter UI is set up for the end of combat before DisableAll hides the panels.
            SetupFightersUIWhenCombatEnds();
            DisableAll();

            ToggleAutoButton(false);
            ToggleSpeedButton(false);
        }
        else if(_newState == CombatManager.Instance.introState)
        {
            Fsm.ChangeState(introState);
        }
        else if(_newState == CombatManager.Instance.combatState)
        {
            // A replayable match uses the replay HUD and the replay marker setup instead of the
            // live combat ones.
            if (CombatManager.Instance.IsReplayAvailable)
            {
                SetupFightersUIWhenCombatStartsForReplay();
                Fsm.ChangeState(replayState);
            }
            else
            {
                SetupFightersUIWhenCombatStarts();
                Fsm.ChangeState(combatState);
            }

        }
        else if (_newState == CombatManager.Instance.nextRoundState)
        {
            Fsm.ChangeState(nextRoundState);
        }
        else if (_newState == CombatManager.Instance.selectPowerUpState)
        {
            Fsm.ChangeState(selectpowerUpState);
        }
        else if(!(Fsm.GetCurrentState() is BasePlaceFightersState) && _newState == CombatManager.Instance.idleState)
        {
            // The order of these checks sets priority: explore mode wins over replay, replay wins
            // over the multiplayer match types, and any other match places fighters.
            if (CombatManager.Instance.ExploreMode == true)
            {
                Fsm.ChangeState(exploringState);
            }
            else if (CombatManager.Instance.IsReplayAvailable)
            {
                Fsm.ChangeState(replayIdleState);
            }
            else if (CombatManager.Instance.MatchSnapshot.type == MatchTypes.MULTIPLAYER_EVENT_CONFIG)
            {
                Fsm.ChangeState(multiplayerEventConfigState);
            }
            else if (CombatManager.Instance.MatchSnapshot.type == MatchTypes.MULTIPLAYER)
            {
                Fsm.ChangeState(multiplayerState);
            }
            else
            {
                Fsm.ChangeState(placeFightersState);
            }
        }
    }

    /// <summary>
    /// Opens the error info window with the given title and body.
    /// </summary>
    public void OpenErrorWindow(string _localizedTitle, string _localizedBody, Action _whenClosed)
    {
        errorInfoWindow.Open(_localizedTitle, _localizedBody, _whenClosed);
    }

    /// <summary>
    /// Update the amount of hard (real-money) coins of the user having.
    /// </summary>
    public void UpdateHardCoins()
    {
        UpdateHardCoins(GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN, true));
    }
    /// <summary>
    /// Update the amount of hard (real-money) coins of the user having.
    /// </summary>
    /// <param name="quantity">The new amount.</param>
    public void UpdateHardCoins(int quantity)
    {
        hardCoinsBar.ManualUpdate(quantity, false);
    }

    /// <summary>
    /// Manages the action in TO COMBAT button, to start the combat.
    /// </summary>
    /// <param name="_source">The game object source.</param>
    private void ToCombatClickHandler(GameObject _source)
    {
        StartCombat();
    }

    /// <summary>
    /// Starts the combat.
    /// </summary>
    public void StartCombat(bool _arMode = false)
    {
        if (CombatManager.Instance.CanStartCombat() == false)
            return;

        // Hides every HUD panel before the start animation or the combat begins, so no button can
        // start the battle a second time while it is starting.
        DisableAll();
        // The start animation plays only on the first round of a fresh match, when the intro is
        // not skipped; later rounds, round retries and skipped intros start the combat at once.
        if (!CombatManager.Instance.skipIntro && CombatManager.Instance.RoundIndex == 0 && !CombatManager.Instance.IsRoundRetry)
        {
            // The combat starts only from the animation's completion callback, so the fighters do
            // not act while the animation still covers the screen.
            startAnimation.DoAnimation(() =>
            {
                SoundManager.Instance.Play2DSound(startAnimation.battleStart, SoundManager.SoundMangerAudiomixers.SFX);
                if (_arMode)
                    CombatManager.Instance.StartCombatInARMode();
                else
                    CombatManager.Instance.StartCombat();
            });
        }
        else
        {
            // The same start sound and the same start call as the animated branch; a change to one
            // branch must be made in the other as well.
            SoundManager.Instance.Play2DSound(startAnimation.battleStart, SoundManager.SoundMangerAudiomixers.SFX);
            if (_arMode)
                CombatManager.Instance.StartCombatInARMode();
            else
                CombatManager.Instance.StartCombat();
        }
    }

    /// <summary>
    /// Starts the replay.
    /// </summary>
    private void StartCombatReplay()
    {
        DisableAll();
        // Unlike a normal start, a replay checks only skipIntro and ignores the round index and
        // round retry.
        if (!CombatManager.Instance.skipIntro)
        {
            startAnimation.DoAnimation(() =>
            {
                CombatManager.Instance.StartReplay();
            });
        }
        else
        {
            CombatManager.Instance.StartReplay();
        }
    }

    /// <summary>
    /// Handles the on fighter added.
    /// </summary>
    /// <param name="_fighter">The fighter.</param>
    /// <param name="_isPlayer">if set to <c>true</c> [is player].</param>
    private void HandleOnFighterAdded(AbstractFighter _fighter, bool _isPlayer)
    {
        bool isSinglePlayerMode;
        // Only fighters added in the first round get a name info copy; for later rounds the marker
        // is created in single player mode.
        if (CombatManager.Instance.RoundIndex == 0)
        {
            CreateFighterNameInfoCopy(_fighter);

            isSinglePlayerMode = false;
        }
        else
        {
            isSinglePlayerMode = true;
        }
        CreateOrInitializeMarker(_fighter, true, isSinglePlayerMode);

        // Only fighters that are not the player's get the tooltip click handler.
        if (!_fighter.IsPlayer)
        {
            // The handler is subscribed with an anonymous delegate and is never removed here; each
            // time the same fighter is added, one more handler is added.
            _fighter.OnClickedUp += delegate (AbstractFighter _who) {
                RectTransform rectTransform = null;

                // The tooltip is shown only while the combat manager is in fighter placement or
                // idle; during combat a click does nothing.
                if (CombatManager.Instance.Fsm.GetCurrentState() != CombatManager.Instance.placeFighterState && CombatManager.Instance.Fsm.GetCurrentState() != CombatManager.Instance.idleState)
                {
                    return;
                }
                else
                {
                    // The name info box is the preferred anchor; the marker's life bar is the
                    // fallback, and if neither exists the tooltip gets a null anchor.
                    if (fighterNameInfoPool.ContainsKey(_who))
                    {
                        rectTransform = fighterNameInfoPool[_who].GetComponent<RectTransform>();
                    }
                    else
                    {
                        FighterWorldMarker fighterWorldMarker = GetFighterMarker(_who, false);

                        if (fighterWorldMarker != null)
                            rectTransform = fighterWorldMarker.lifeBar.GetComponent<RectTransform>();
                    }

                    if (ToolTipManager.Instance != null)
                        ToolTipManager.Instance.ShowToolTip(fighterTooltip, rectTransform, Vector2.zero, ToolTipManager.TOOLTIP_POSITION.MiddleLeft);

                }
            };
        }
    }

    /// <summary>
    /// Handles the on fighter removed.
    /// </summary>
    /// <param name="_fighter">The fighter.</param>
    /// <param name="_isPlayer">if set to <c>true</c> [is player].</param>
    private void HandleOnFighterRemoved(AbstractFighter _fighter, bool _isPlayer)
    {
        // The name info box is destroyed and also removed from the pool, so a later add of the
        // same fighter does not find a stale, destroyed entry.
        if (fighterNameInfoPool.ContainsKey(_fighter))
        {
            //UI

            //Destroy info box
            Destroy(fighterNameInfoPool[_fighter].gameObject);
            fighterNameInfoPool.Remove(_fighter);
        }

        //3D world
        RemoveMarker(_fighter);

        RemoveUiSkillsFeedbackGroup(_fighter);
    }


    /// <summary>
    /// Handles the on game finishes.
    /// </summary>
    /// <param name="_matchResult">The match result.</param>
    /// <param name="_time">The time.</param>
    private void HandleOnGameFinishes(MatchResult _matchResult, float _time)
    {
        // The match result and the delay are passed to the game over state in a Hashtable under
        // the keys "MatchResult" and "Delay"; that state must read these exact keys.
        Fsm.ChangeState(gameOverState, new Hashtable { { "MatchResult", _matchResult }, { "Delay", _time } });
    }

    /// <summary>
    /// Handles the on showing chest.
    /// </summary>
    /// <param name="_matchResult">The match result.</param>
    /// <param name="_chest">The chest.</param>
    private void HandleOnShowingChest(MatchResult _matchResult, ChestController _chest, float _time)
    {
        // The rewards window waits until the chest has been opened, and then waits _time more
        // seconds in the coroutine.
        _chest.OnChestOpened += delegate (ChestController _onChest)
        {
            StartCoroutine(HandleOnShowingChestCoroutine(_matchResult, _chest, _time));
        };
    }

    /// <summary>
    /// Handles the on showing chest coroutine.
    /// </summary>
    /// <param name="_matchResult">The match result.</param>
    /// <param name="_chest">The chest.</param>
    /// <param name="_delay">The delay.</param>
    /// <returns> null </returns>
    private IEnumerator HandleOnShowingChestCoroutine(MatchResult _matchResult, ChestController _chest, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        

#if FOREIGN_CHEST_REWARDS // another program's ranking, diamonds and chest cinematic: nothing in the project has them
        // Diamonds and hard coins are shown only when the player finished first; for any other
        // ranking both amounts are shown as 0, while the chest rewards are always shown.
        if (_matchResult.playerRanking == 1)
        {
            chestRewardsWindow.Open(_matchResult.diamondsWon, _matchResult.hardCoinsWon, _chest.chestRewardAmounts);
        }
        else
        {
            chestRewardsWindow.Open(0, 0, _chest.chestRewardAmounts);
        }
#else
        chestRewardsWindow.Open(_matchResult);
#endif

        // Keeps the generic popups layer free of input blocking so the rewards window can be
        // clicked.
        InputManager.KeepPathInUnblockedLayer("GenericPopups");
#if FOREIGN_CHEST_REWARDS

        _chest.LoadCinematic(false);
#endif
    }

    /// <summary>
    /// Handles the on showing multi chests.
    /// </summary>
    /// <param name="_matchResult">The match result.</param>
    /// <param name="_multiChests">The multi chest controller.</param>
    private void HandleOnShowingMultiChests(MatchResult _matchResult, MultiChestsController _multiChests, float _time)
    {
        // Unlike the single chest, multi chests do not wait for an opened event; the window opens
        // after the delay alone.
        StartCoroutine(HandleOnShowingMultiChestsCoroutine(_matchResult, _multiChests, _time));
    }

    /// <summary>
    /// Handles the on showing multi chests coroutine.
    /// </summary>
    /// <param name="_matchResult">The match result.</param>
    /// <param name="_multiChestController">The multi chest controller.</param>
    /// <param name="_delay">The delay.</param>
    /// <returns> null </returns>
    private IEnumerator HandleOnShowingMultiChestsCoroutine(MatchResult _matchResult, MultiChestsController _multiChestController, float _delay)
    {
        yield return new WaitForSeconds(_delay);

#if FOREIGN_CHEST_REWARDS // another program's ranking, diamonds and chest cinematic: nothing in the project has them
        if (_matchResult.playerRanking == 1)
        {
            multiChestsRewardsWindow.Open(_matchResult.diamondsWon, _matchResult.hardCoinsWon, _multiChestController.chestRewardAmounts);
        }
        else
        {
            multiChestsRewardsWindow.Open(0, 0, _multiChestController.chestRewardAmounts);
        }

        _multiChestController.LoadCinematic(false);
#else
        multiChestsRewardsWindow.Open(_matchResult, _multiChestController);
#endif
    }

    /// <summary>
    /// manages the surrender button that manages the exits of the battle.
    /// </summary>
    /// <param name="_source">The source.</param>
    private void SurrenderButtonCliked(GameObject _source)
    {
        // Each null check simply returns, so a click during teardown, when the combat manager or
        // its FSM is gone, does nothing.
        if (CombatManager.Instance == null)
        {
            return;
        }
        else if (CombatManager.Instance.Fsm == null)
        {
            return;
        }

        FSM.FSMState state = CombatManager.Instance.Fsm.GetCurrentState();

        if (state == null)
        {
            return;
        }
        else if (state == CombatManager.Instance.combatState)
        {
            if (CombatManager.Instance.IsReplayAvailable == true)
            {
                CombatManager.Instance.Exit(CombatManager.EXIT_REASON.REPLAY_EXIT, true, false);
            }
            else
            {
                CombatManager.Instance.Surrender();
            }
        }
        else if (state == CombatManager.Instance.idleState || state == CombatManager.Instance.placeFighterState)
        {
            // Once a round has been played or is being retried, leaving counts as a surrender even
            // before the fight starts.
            if (CombatManager.Instance.RoundIndex > 0 || CombatManager.Instance.IsRoundRetry)
            {
                CombatManager.Instance.Surrender();
            }
            else if (CombatManager.Instance.IsReplayAvailable == true)
            {
                CombatManager.Instance.Exit(CombatManager.EXIT_REASON.REPLAY_EXIT, true, false);
            }
            else
            {
                // Leaving before the first battle may give back the entry money, depending on the
                // match's returnMoney flag.
                CombatManager.Instance.Exit(CombatManager.EXIT_REASON.SURRENDER_BEFORE_BATTLE, true, CombatManager.Instance.BaseMatch.returnMoney);
            }
        }
        else
        {
            // Any other combat manager state counts as a surrender during battle, and neither flag
            // is passed as true.
            CombatManager.Instance.Exit(CombatManager.EXIT_REASON.SURRENDER_DURING_BATTLE, false, false);
        }
    }

    /// <summary>
    /// Manages the click of the add diamond button and it opens the buy-real-money-coins window.
    /// </summary>
    /// <param name="_source">The object that receives the click.</param>
    private void OpenBuyDiamondsWindow(GameObject _source)
    {
        // The shop cannot be opened from this button while the tutorial is active.
        if (!GameFSM.Instance.IsTutorialActive())
        {
            ShopManager.Instance.OpenShopWindows(ShopOpenModes.REGULAR, "CombatHud Add HardCoins Button", null, null);
        }
    }
}
