/*
 * Runs the combat HUD's multiplayer screens as nested state classes of NewCombatHud, each with
 * Init, Enter and Exit hooks called by an FSM. The event-config state shows a save button that is
 * interactable only while the combat manager reports at least one fighter. Saving uploads the
 * defensive setup and exits. The multiplayer state fills the enemy panel, reward list and resource
 * bars from the match snapshot, and runs the button that searches for another opponent, including
 * its per-difficulty search limit and resource cost. The combat state turns on the surrender, auto
 * and speed controls and follows turn-step events; handlers added in each Enter are removed in the
 * matching Exit.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public partial class NewCombatHud : MonoBehaviour
{
    public partial class MultiplayerEventConfigState : BasePlaceFightersState
    {
        public GameObject eventDetail;
        public Text eventName;
        /// <summary>
        /// The owning HUD, cast once in Init so that Enter and the click handler can reach shared
        /// widgets such as the surrender button and DisableAll.
        /// </summary>
        private NewCombatHud myOwner;
        public RebornButton saveConfigButton;

        /// <summary>
        /// Localization key for the title shown in eventName while this state is active.
        /// </summary>
        static readonly string CONFIGURE_EVENT_TITLE_KEY = "CONFIGURE_EVENT_TITLE_KEY";

        /// <summary>
        /// Raised whenever the manager reports at least one fighter, both on Enter and after each
        /// fighter is added, so subscribers may receive it many times.
        /// </summary>
        public Action OnFightersReady;

        /// <summary>
        /// Hides the save button, title and event detail so that nothing from this state shows
        /// before its first Enter.
        /// </summary>
        public override void Init() {
            base.Init();
            myOwner = owner as NewCombatHud;
            saveConfigButton.gameObject.SetActive(false);
            eventName.gameObject.SetActive(false);
            eventDetail.gameObject.SetActive(false);
        }


        public override void Enter(Hashtable _parameters) {
            base.Enter(_parameters);

            saveConfigButton.gameObject.SetActive(true);
            eventName.gameObject.SetActive(true);
            // Surrender is hidden here; the combat state decides later whether to show it again.
            myOwner.surrenderButton.gameObject.SetActive(false);

            eventName.text = RebornLocalization.Get(CONFIGURE_EVENT_TITLE_KEY);
			eventName.ArabicFix();

            // Subscribed on each Enter and removed in Exit, which keeps exactly one handler
            // attached per visit.
            saveConfigButton.OnClickEvent += SaveConfigButton_OnClickEvent;

            // This is the same GetFighters(true) query the add and remove handlers use. For
            // example, zero fighters on Enter leaves the button disabled until the first
            // OnFighterAdded.
            var _fighters = CombatManager.Instance.GetFighters(true);

            if (_fighters.Length > 0) {
                saveConfigButton.interactable = true;
                if (OnFightersReady != null) {
                    OnFightersReady();
                }
            } else {
                saveConfigButton.interactable = false;
            }
        }


        public override void Exit(FSM.FSMState _nextState) {
            base.Exit(_nextState);
            saveConfigButton.gameObject.SetActive(false);

            eventName.gameObject.SetActive(false);
            eventDetail.gameObject.SetActive(false);

            saveConfigButton.OnClickEvent -= SaveConfigButton_OnClickEvent;
        }


        /// <summary>
        /// Only enables the button; disabling is left to OnFighterRemoved, which acts only once the
        /// count is back to zero.
        /// </summary>
        protected override void OnFighterAdded(AbstractFighter _fighter, bool _isPlayer) {
            base.OnFighterAdded(_fighter, _isPlayer);

            var _fighters = CombatManager.Instance.GetFighters(true);

            if (_fighters.Length > 0) {
                saveConfigButton.interactable = true;
                if (OnFightersReady != null) {
                    OnFightersReady();
                }
            }
        }


        protected override void OnFighterRemoved(AbstractFighter _fighter, bool _isPlayer) {
            base.OnFighterRemoved(_fighter, _isPlayer);

            var _fighters = CombatManager.Instance.GetFighters(true);
            if (_fighters.Length == 0) {
                saveConfigButton.interactable = false;
            }
        }


        /// <summary>
        /// Disables the HUD first so that no further input reaches it while the configuration is
        /// uploaded and the state exits.
        /// </summary>
        void SaveConfigButton_OnClickEvent(GameObject _source) {
            myOwner.DisableAll();
            CombatManager.Instance.UploadDefensiveConfigurationAndExit();
        }
    }

    [Serializable]
    public partial class MultiplayerState : PlaceFightersState
    {
        public GameObject chestReward;
        public GameObject clanInfoParent;
        public DivisionLogo divisionIcon;
        public Text enemyCityLevel;
        public Text enemyClanName;
        public Text enemyFame;
        public Text enemyNameLabel;
        public Text eventName;
        public GFFResourcesBar goldBar;
        public Text goldCostLabel;
        public GFFResourcesBar ironBar;
        /// <summary>
        /// Replaced from the combat manager on each Enter; the panel, rewards and revenge check all
        /// read from this reference.
        /// </summary>
        public MatchSnapshot matchSnapshot;
        public GameObject multiplayerParent;
        private NewCombatHud myOwner;
        public RebornButton nextButton;
        public Text nextButtonLabel;
        public Button nextButtonLimitReached;
        public Text nextButtonLimitReachedLabel;
        public GFFResourcesBar stoneBar;
        public RectTransform topRightButtonsParent;
        public UIClanBanner uiClanBanner;
        public GFFResourceIconPair victoryRewardTemplate;
        public GFFResourcesBar woodBar;

        public override void Init() {
            base.Init();
            myOwner = owner as NewCombatHud;
            multiplayerParent.gameObject.SetActive(false);
        }


        public override void Enter(Hashtable _parameters) {
            base.Enter(_parameters);

            // Moves the top-right button group to y = -200 and keeps its x.
            var _rect = topRightButtonsParent;
            _rect.anchoredPosition = new Vector2(_rect.anchoredPosition.x, -200);

            CombatManager.Instance.OnFighterAdded += CombatManager_Instance_OnFighterAdded;
            CombatManager.Instance.OnFighterRemoved += CombatManager_Instance_OnFighterRemoved;

            matchSnapshot = CombatManager.Instance.MatchSnapshot;
            multiplayerParent.gameObject.SetActive(true);


            enemyNameLabel.text = matchSnapshot.enemyInfo.name;
			enemyNameLabel.ArabicFix();

            eventName.text = RebornLocalization.Get(matchSnapshot.missionNameKey);
            eventName.ArabicFix();

            divisionIcon.Initialize(myOwner.leagueEvent, matchSnapshot.enemyInfo.division);
            enemyFame.text = matchSnapshot.enemyInfo.fame.ToString();
            // cityLevel is shown one-based, so a stored 0 displays as "1".
            enemyCityLevel.text = (matchSnapshot.enemyInfo.cityLevel + 1).ToString();

            // The clan panel shows only when the enemy has a clan; the banner level is derived
            // from the clan XP.
            if (matchSnapshot.enemyInfo.HasClan()) {
                clanInfoParent.SetActive(true);
                uiClanBanner.RefreshContent(matchSnapshot.enemyInfo.clanBanner, Clan.CalculateLevel(matchSnapshot.enemyInfo.clanXP));
                enemyClanName.text = matchSnapshot.enemyInfo.clanName;
				enemyClanName.ArabicFix();
			} else {
                clanInfoParent.SetActive(false);
            }

            // The template is made active so each clone starts active, then hidden again after the
            // loop so that only the clones show.
            victoryRewardTemplate.gameObject.SetActive(true);

            bool _hasGold = false;
            bool _hasStone = false;
            bool _hasIron = false;
            bool _hasWood = false;
            // Creates one clone per registered resource reward and parents it with
            // worldPositionStays false so it keeps its layout values. The flags record which
            // resource types appear; for example, a wood-and-gold reward leaves only the wood and
            // gold bars visible.
            foreach (var pair in matchSnapshot.fixedRewardsRegistry.LoadRegistry().GetRegisteredRewardIfExist<ResourceReward>()) {
                var _template = Instantiate(victoryRewardTemplate);

                _template.transform.SetParent(victoryRewardTemplate.transform.parent, false);
                _template.Initialize();
                _template.SetReward(pair.Value);

                // Each flag stays true once set, so a later reward of another type cannot clear
                // it.
                if (!_hasWood) _hasWood = pair.Key.resourceType == ResourceTypes.WOOD;
                if (!_hasGold) _hasGold = pair.Key.resourceType == ResourceTypes.GOLD;
                if (!_hasStone) _hasStone = pair.Key.resourceType == ResourceTypes.STONE;
                if (!_hasIron) _hasIron = pair.Key.resourceType == ResourceTypes.IRON;
            }

            victoryRewardTemplate.gameObject.SetActive(false);
            // Moves the chest entry after the reward clones so it is listed last.
            chestReward.transform.SetAsLastSibling();

            var _chestReward = myOwner.leagueEvent.GetLootMetaLevelQuality(matchSnapshot);
            var _chestRewardText = chestReward.GetComponentInChildren<Text>();
            _chestRewardText.text = _chestReward;
			_chestRewardText.ArabicFix();

            woodBar.gameObject.SetActive(_hasWood);
            goldBar.gameObject.SetActive(_hasGold);
            stoneBar.gameObject.SetActive(_hasStone);
            ironBar.gameObject.SetActive(_hasIron);

            // Every bar gets the current stock, including hidden ones.
            woodBar.ManualUpdate(GFFResourcesManager.Instance.GetResource(ResourceTypes.WOOD));
            goldBar.ManualUpdate(GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
            stoneBar.ManualUpdate(GFFResourcesManager.Instance.GetResource(ResourceTypes.STONE));
            ironBar.ManualUpdate(GFFResourcesManager.Instance.GetResource(ResourceTypes.IRON));

            // Shows only the first cost entry for NORMAL difficulty, while NextButton_OnClickEvent
            // checks the whole cost array for that difficulty.
            goldCostLabel.text = myOwner.leagueEvent.GetCosts(MatchDifficulties.NORMAL)[0].quantity.ToString();


            // A revenge match never offers another opponent, so the button is hidden and its click
            // handler is not subscribed.
            if (matchSnapshot.IsRevenge()) {
                nextButton.gameObject.SetActive(false);
            } else {
                ConfigureNextButton();
                nextButton.OnClickEvent += NextButton_OnClickEvent;
            }
        }


        /// <summary>
        /// Placing any troop hides the next-enemy button, so the opponent cannot be switched after
        /// deploying.
        /// </summary>
        void CombatManager_Instance_OnFighterAdded(AbstractFighter _fighter, bool _isPlayer) {
            int _numOfTroops = CombatManager.Instance.GetFighters(true).Length;

            if (_numOfTroops > 0) {
                nextButton.gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// The button comes back only when the last troop is removed and the event still allows
        /// changing enemy. It is reshown directly, without running ConfigureNextButton again.
        /// </summary>
        void CombatManager_Instance_OnFighterRemoved(AbstractFighter _fighter, bool _isPlayer) {
            int _numOfTroops = CombatManager.Instance.GetFighters(true).Length;

            var _multiplayer = CombatManager.Instance.BaseMatch as MultiplayerEvent;

            if (_numOfTroops == 0 && _multiplayer.canChangeEnemy) {
                nextButton.gameObject.SetActive(true);
            }
        }


        public override void Exit(FSM.FSMState _nextState) {
            base.Exit(_nextState);

            multiplayerParent.gameObject.SetActive(false);
            // The handler is removed even on revenge matches, where Enter never added it.
            nextButton.OnClickEvent -= NextButton_OnClickEvent;

            CombatManager.Instance.OnFighterAdded -= CombatManager_Instance_OnFighterAdded;
            CombatManager.Instance.OnFighterRemoved -= CombatManager_Instance_OnFighterRemoved;
        }


        /// <summary>
        /// On the last allowed candidate the search goes ahead without any cost check. Otherwise
        /// the NORMAL cost is compared with current stock. If stock is short, a purchase window
        /// opens and the search runs only when its callback reports payment.
        /// </summary>
        void NextButton_OnClickEvent(GameObject _source) {
            EventTracker.Instance.UIInteraction("Button", "FindNewEnemy", "Multiplayer");

            if (IsLastCandidate()) {
                FindNextEnemy();
                return;
            }

            GFFResourcesCollection[] _costs = myOwner.leagueEvent.GetCosts(MatchDifficulties.NORMAL);

            var _resourceDifference = GFFResourcesManager.Instance.GetResourcesDiff(_costs);

            // AllPositives on the stock-minus-cost difference decides whether the player can
            // afford the search.
            if (ResourcesCollection<ResourceTypes>.AllPositives(_resourceDifference)) {
                FindNextEnemy();
            }
            else {
                GFFBuyHardWindow.Instance.Open(
                    "BUY_RESOURCES_TO_COMBAT",
                    (bool _paid) => {
                        if (_paid) {
                            FindNextEnemy();
                        }
                    },
                    null,
                    _resourceDifference
                );
            }
        }


        void FindNextEnemy() {
            CombatManager.Instance.ExitAndFindNextMultiplayerEnemy();
        }



        /// <summary>
        /// If the event forbids changing enemy, both the button and its limit-reached twin are
        /// hidden. Otherwise the button is shown, and when the difficulty has a search limit the
        /// label gains a "count/limit" suffix. Example: counter 2 and limit 3 give " 3/3", and
        /// since 3 &gt;= 3 the normal button is swapped for the non-interactable limit-reached
        /// button.
        /// </summary>
        void ConfigureNextButton() {
            var _multiEvent = CombatManager.Instance.BaseMatch as MultiplayerEvent;

            if (!_multiEvent.canChangeEnemy) {
                nextButton.gameObject.SetActive(false);
                nextButtonLimitReached.gameObject.SetActive(false);
                return;
            }

            nextButton.gameObject.SetActive(true);

            var _difficulty = CombatManager.Instance.MatchSnapshot.difficulty;

            if (_multiEvent.HasOpponentSearchLimit(_difficulty)) {
                var _limitAmount  = _multiEvent.GetOpponentSearchLimit(_difficulty);
                var _currentCount = GameFSM.Instance.multiplayerCombatHandshakeState.GetNewOpponentCounter();

                nextButtonLabel.text += string.Format(" {0}/{1}", _currentCount + 1, _limitAmount);

                if (_currentCount + 1 >= _limitAmount) {
                    nextButton.gameObject.SetActive(false);
                    nextButtonLimitReached.gameObject.SetActive(true);
                    nextButtonLimitReachedLabel.text += string.Format(" {0}/{1}", _currentCount + 1, _limitAmount);
                    nextButtonLimitReached.interactable = false;
                }
            }
        }


        /// <summary>
        /// Uses the same test as ConfigureNextButton: true only when the difficulty has a limit and
        /// counter + 1 reaches it, for example counter 4 with limit 5. With no limit it is always
        /// false.
        /// </summary>
        public bool IsLastCandidate() {
            bool _isLastCandidate = false;
            var _multiEvent = CombatManager.Instance.BaseMatch as MultiplayerEvent;

            var _difficulty = CombatManager.Instance.MatchSnapshot.difficulty;

            if (_multiEvent.HasOpponentSearchLimit(_difficulty)) {
                var _limitAmount  = _multiEvent.GetOpponentSearchLimit(_difficulty);
                var _currentCount = GameFSM.Instance.multiplayerCombatHandshakeState.GetNewOpponentCounter();

                if (_currentCount + 1 >= _limitAmount) {
                    _isLastCandidate = true;
                }
            }

            return _isLastCandidate;
        }
    }

    [Serializable]
    public partial class CombatState : FSM.FSMState
    {
        public CombatToggle combatToggleForAutoButton;
        /// <summary>
        /// Passed to the particle manager for caching on each Enter.
        /// </summary>
        private GameObject m_tapGroundParticles;
        private AudioClip m_tapGroundSound;
        private NewCombatHud myOwner;

        /// <summary>
        /// The auto button starts hidden until Enter. The handlers subscribed here are attached
        /// once, unlike the per-Enter handlers that Exit removes.
        /// </summary>
        public override void Init() {
            base.Init();

            myOwner = owner as NewCombatHud;
            myOwner.ToggleAutoButton(false);

            myOwner.autoButton.OnClickEvent += AutoButtonClicked;
            SkillCombatInfo.OnSkillStatusChanged += SkillCombatInfo_OnSkillStatusChanged;

            CombatManager.Instance.OnAutoModeModified += CombatManager_Instance_OnAutoModeModified;
        }


        public override void Enter(Hashtable _parameters) {
            myOwner.introState.ToggleCombatModeLogo(false);

            SkillCombatInfo.OnSkillStatusChanged += HandleOnSkillStatusChanged;

            TurnsManager.OnTurnStepStarts += HandleOnTurnStepStarts;
            TurnsManager.OnTurnStepEnds += HandleOnTurnStepEnds;
            // Called directly with the current step target so the HUD reflects the step already
            // running, not only later ones.
            HandleOnTurnStepStarts(CombatManager.Instance.TurnsManager.StepTarget);

            if (CombatManager.Instance.BaseMatch.canSurrender) {
                myOwner.surrenderButton.gameObject.SetActive(true);
            } else {
                myOwner.surrenderButton.gameObject.SetActive(false);
            }
            
            myOwner.surrenderButtonText.SetKey("_SURRENDER");

            // Syncs the auto control with the manager's current setting before the button is
            // shown.
            UpdateAutoModeStatus(CombatManager.Instance.IsAutoModeEnabled());

            myOwner.ToggleAutoButton(true);
            myOwner.ToggleSpeedButton(true);
            myOwner.skillPointsParent.gameObject.SetActive(true);

            ParticleSystemManager.Instance.CacheParticleSystem(m_tapGroundParticles, false);
        }


        public override void Exit(FSM.FSMState _nextState) {
            base.Exit(_nextState);

            SkillCombatInfo.OnSkillStatusChanged -= HandleOnSkillStatusChanged;
            TurnsManager.OnTurnStepStarts -= HandleOnTurnStepStarts;
            TurnsManager.OnTurnStepEnds -= HandleOnTurnStepEnds;

            myOwner.ToggleSpeedButton(false);
            myOwner.ToggleAutoButton(false);

            // Ends any drag still in progress so no order stays held after the state is left.
            myOwner.m_giveOrderControllerUi.StopDrag();
        }
    }
}
