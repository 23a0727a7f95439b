/*
 * Drives the combat HUD's screen modes as nested state classes that the NewCombatHud MonoBehaviour
 * owns, each holding its own scene references and, where it overrides Init, caching its owner
 * there. Entering a state shows or hides panels, buttons, names and fighter markers, and hooks
 * handlers onto CombatManager, TurnsManager, fighter or button events. The intro and replay-idle
 * states remove in Exit the handlers they add in Enter. Per-fighter UI lives in the HUD's
 * dictionaries keyed by fighter, and the states walk these to reset or hide markers. The game-over
 * state reads its result and delay from the Enter parameter table and opens the end window after a
 * coroutine wait. The replay-idle state fills the player and enemy panels and calls
 * StartCombatReplay when its start button is clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using static FSM;
using Reborn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class NewCombatHud : MonoBehaviour {
    public Color bonusColor;
    public LeagueEvent leagueEvent;
    public CustomLocalization surrenderButtonText;

    /// <summary>
    /// Only this class can assign the state machine, because the setter is private.
    /// </summary>
    public FSM Fsm { get; private set; }
    private static readonly float SKILLS_UI_FEEDBACK_GROUP_Y_OFFSET_COMBAT;

    public GFFAchievementUnlocked achievementUnlockedPrefab;
    public RebornButton addHardCoinsButton;
    /// <summary>
    /// Each state object is created once per HUD by these field initializers, so its fields keep
    /// their values between visits to that state.
    /// </summary>
    public ApplyingSkillState applyingSkillState = new ApplyingSkillState();
    public RebornButton autoButton;
    public BossPresentation bossPresentation;
    public GFFBuyHardWindow buyHardWindow;
    public CombatChestRewardsWindow chestRewardsWindow;
    public GameObject combatPanel;
    public CombatState combatState = new CombatState();
    public EmptyState emptyState = new EmptyState();
    public EndGameWindow endGameWindow;
    public ErrorInfoWindow errorInfoWindow;
    public ExploringState exploringState = new ExploringState();
    /// <summary>
    /// Keyed by fighter, so each fighter has at most one name widget; the intro state reads this
    /// pool by fighter and depends on an entry already existing.
    /// </summary>
    public Dictionary<AbstractFighter, FighterNameInfo> fighterNameInfoPool = new Dictionary<AbstractFighter, FighterNameInfo>();
    public FighterNameInfo fighterNameInfoPrefab;
    public FighterSkillsInfo fighterReferenceSkillsInfo;
    public GameObject fightersInfoPanel;
    public List<FighterSkillsInfo> fighterSkillInfoCopies = new List<FighterSkillsInfo>();
    public Tooltip fighterTooltip;
    public FighterWorldMarker fighterWorldMarkerPrefab;
    public GameOverState gameOverState = new GameOverState();
    public GFFResourcesBar hardCoinsBar;
    public IntroState introState = new IntroState();
    private DragToGiveOrderController m_giveOrderControllerUi;
    public MultiChestsRewardsWindow multiChestsRewardsWindow;
    public MultiplayerEventConfigState multiplayerEventConfigState = new MultiplayerEventConfigState();
    public MultiplayerState multiplayerState = new MultiplayerState();
    public NextRoundState nextRoundState = new NextRoundState();
    public PlaceFightersState placeFightersState = new PlaceFightersState();
    public ReplayIdleState replayIdleState = new ReplayIdleState();
    public ReplayState replayState = new ReplayState();
    public SelectPowerUpState selectpowerUpState = new SelectPowerUpState();
    public SelectPowerUpWindow selectPowerUpWindow;
    public SkillLineController skillLineControllerPrefab;
    public Color skillPointsAddedColor;
    public GameObject skillPointsParent;
    public Color skillPointsRemovedColor;
    public Text skillPointsText;
    public SkillsUiFeedbackGroup skillsUIFeedbackGroupPrefab;
    public Dictionary<AbstractFighter, SkillsUiFeedbackGroup> skillsUiFeedbackGroups = new Dictionary<AbstractFighter, SkillsUiFeedbackGroup>();
    public RebornButton speedButton;
    public CombatToggle speedButtonToggle;
    public CombatStartAnimation startAnimation;
    public RebornButton surrenderButton;
    public TacticTextController tacticViewText;
    /// <summary>
    /// Each fighter has at most one marker here; the states iterate this pool to restyle every
    /// marker at once.
    /// </summary>
    public Dictionary<AbstractFighter, FighterWorldMarker> worldMarkersPool = new Dictionary<AbstractFighter, FighterWorldMarker>();

    public partial class ApplyingSkillState: FSMState {
        public float area;
        public bool executerSelected;
        public GameObject executerSelectedParticles;
        public FighterWorldMarker fingerMarker;
        public SkillLineController lineController;
        private NewCombatHud myOwner;
        public SkillScriptableObject skill;
        public SkillCombatInfo skillCombatInfo;
        public SkillsManager skillsManager;
        public AudioClip slomotionEnterSound;
        public bool slowMotion;
        public AudioClip targetSelectedSound;
        public float timeTouchingCounter;
        public float timeTouchingUmbral;

        /// <summary>
        /// Time is restored only when slowMotion was set, and the flag is cleared at once, so a
        /// second call does not restore it again; the skill line is hidden either way.
        /// </summary>
        private void Reset() {
            if (slowMotion) {
                CombatManager.Instance.CombatTimeController.Restore(false);
                slowMotion = false;
            }

            lineController.Disable();
        }

        public override void LateUpdate() {
            base.LateUpdate();
        }

        /// <summary>
        /// Colours the selected executer's marker: an area skill shows its radius and gets the
        /// target-based scheme, or Disabled when there are no targets, while a skill with zero or
        /// negative area just gets the selected look in the Friend scheme.
        /// </summary>
        private void UpdateExecuterMarker(bool _thereAreTargets) {
            AbstractFighter abstractFighter = skillsManager.SelectedExecuter;

            // A dead executer keeps its marker as it is and is left untouched.
            if (abstractFighter.IsDead()) {
                return;
            }

            FighterWorldMarker marker = myOwner.GetFighterMarker(abstractFighter, false);
            if (marker == null) {
                return;
            }

            FighterWorldMarker.ColorScheme colorScheme = FighterWorldMarker.ColorScheme.Friend;
            if (area > 0f) {
                colorScheme = _thereAreTargets ? GetColorScheme(skill.skillTarget) : FighterWorldMarker.ColorScheme.Disabled;
                // NoChange leaves the scheme alone here, because SetScheme below applies the one
                // chosen above.
                marker.SetArea(area, FighterWorldMarker.ColorScheme.NoChange);
            }
            else {
                // The argument is 0 here, while ResetMarker passes 0.5f to DefaultMarker.
                marker.SelectedMarker(0);
            }

            marker.SetScheme(colorScheme);
        }

        private void ResetMarkers() {
            // Markers under custom management are skipped here, and ResetMarker checks the same
            // thing again for callers that reach it directly.
            foreach (KeyValuePair<AbstractFighter, FighterWorldMarker> item in myOwner.worldMarkersPool) {
                if (item.Value.HasCustommanagement()) {
                    continue;
                }

                ResetMarker(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Puts one marker back to its resting look: Friend for player fighters, Enemy otherwise,
        /// then the default marker. A null marker, a dead fighter or a custom-managed marker is
        /// left as it is.
        /// </summary>
        private void ResetMarker(AbstractFighter _fighter, FighterWorldMarker _marker) {
            if (_marker == null) {
                return;
            }

            if (_fighter.IsDead()) {
                return;
            }

            if (_marker.HasCustommanagement()) {
                return;
            }

            FighterWorldMarker.ColorScheme colorScheme = _fighter.IsPlayer ? FighterWorldMarker.ColorScheme.Friend : FighterWorldMarker.ColorScheme.Enemy;
            _marker.SetScheme(colorScheme);
            _marker.DefaultMarker(0.5f);
        }
    }

    [Serializable]
    public partial class GameOverState: FSMState {
        private NewCombatHud myOwner;

        /// <summary>
        /// The cast with as gives null if the owner is not a NewCombatHud, and the later uses of
        /// myOwner would then throw.
        /// </summary>
        public override void Init() {
            base.Init();
            myOwner = owner as NewCombatHud;
        }

        /// <summary>
        /// The parameter table must hold a MatchResult under "MatchResult" and a boxed float under
        /// "Delay"; the (float) cast throws if the key is missing or the value is boxed as another
        /// type, such as an int.
        /// </summary>
        public override void Enter(Hashtable _parameters) {
            base.Enter(_parameters);

            MatchResult matchResult = _parameters["MatchResult"] as MatchResult;
            float delay = (float)_parameters["Delay"];

            // Everything is switched off first, and the end window opens only after the coroutine
            // wait.
            myOwner.DisableAll();
            myOwner.GetComponent<Canvas>().pixelPerfect = true;
            // The coroutine runs on the owner MonoBehaviour, because the state itself is not a
            // component and cannot start one.
            myOwner.StartCoroutine(DelayedEnter(matchResult, delay));

            // The match ends, so disable all UIFeedback too
            foreach (AbstractFighter target in CombatManager.Instance.GetFighters()) {
                // Removes the skill feedback group of every fighter CombatManager returns, so no
                // feedback stays on screen during the end window.
                myOwner.RemoveUiSkillsFeedbackGroup(target);
            }

            myOwner.ToggleAutoButton(false);
            myOwner.ToggleSpeedButton(false);
        }

        /// <summary>
        /// Waits _delay seconds, then opens the end window with the result and whether a replay can
        /// be offered; for example, a Delay of 2 gives a two-second pause after DisableAll.
        /// </summary>
        private IEnumerator DelayedEnter(MatchResult _matchResult, float _delay) {
            yield return new WaitForSeconds(_delay);

            // The replay flag is read when the window opens, not when the state was entered.
            myOwner.endGameWindow.Open(_matchResult, CombatManager.Instance.IsReplayAvailable);
        }
    }

    [Serializable]
    public partial class IntroState: FSMState {
        /// <summary>
        /// The field name is kept as it stands because the other members refer to it by that name.
        /// </summary>
        public CombatModeInfo comabtModeInfo;
        public Transform combatModeLogoFinalPosition;
        public GameObject combatModeLogoParent;
        private NewCombatHud myOwner;
        public Sequence typeCombatTitleSequence;

        public override void Init() {
            base.Init();
            myOwner = owner as NewCombatHud;

            // The logo stays hidden until CombatModeIntro decides whether this match shows it.
            combatModeLogoParent.gameObject.SetActive(false);
        }

        public override void Enter(Hashtable _parameters) {
            base.Enter(_parameters);

            // Names and markers stay hidden during the intro.
            myOwner.ToggleNames(false, true, true);

            foreach (KeyValuePair<AbstractFighter, FighterWorldMarker> item in myOwner.worldMarkersPool) {
                item.Value.ToggleOff();
                item.Value.ToggleLifeBar(false);
            }

            // Fighters added after Enter would otherwise appear with visible names and markers, so
            // this handler hides them too until Exit removes it.
            CombatManager.Instance.OnFighterAdded += HandleOnFighterAdded;

            // With a match intro, the logo waits for it to end and then appears without animation;
            // with no intro, it plays its animation straight away.
            if (CombatManager.Instance.MatchIntro != null) {
                CombatManager.Instance.MatchIntro.OnIntroEnds += HandleOnIntroEnds;
            }
            else {
                CombatModeIntro(true);
            }
        }

        public override void Exit(FSMState _nextState) {
            base.Exit(_nextState);
            CombatManager.Instance.OnFighterAdded -= HandleOnFighterAdded;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException if the fighter has no name widget in
        /// the pool yet, so that entry must be created before this event reaches the state.
        /// </summary>
        private void HandleOnFighterAdded(AbstractFighter _fighter, bool _isPlayer) {
            myOwner.fighterNameInfoPool[_fighter].gameObject.SetActive(false);

            FighterWorldMarker worldMarker = myOwner.GetFighterMarker(_fighter, false);
            worldMarker.ToggleOff();
            worldMarker.ToggleLifeBar(false);
        }

        private void HandleOnIntroEnds() {
            // The handler removes itself, so it runs only once per subscription.
            CombatManager.Instance.MatchIntro.OnIntroEnds -= HandleOnIntroEnds;
            CombatModeIntro(false);
        }

        private void CombatModeIntro(bool _withAnimation) {
            MatchSnapshot matchSnapshot = CombatManager.Instance.MatchSnapshot;

            // If the mode info says the logo cannot be shown for this snapshot, the logo is hidden
            // and nothing else runs.
            if (!comabtModeInfo.CanBeToggled(matchSnapshot)) {
                ToggleCombatModeLogo(false);
                return;
            }

            ToggleCombatModeLogo(true);
            comabtModeInfo.Initialize(matchSnapshot, _withAnimation, CombatManager.Instance.ChainedMatch, CombatManager.Instance.MatchSnapshot.stageIndex);

            // The animated path waits out the enter animation, plays the out animation, waits its
            // length, then moves the logo and plays the in animation. With an enter time of 1.5
            // and an out time of 0.5, the out animation starts at 1.5 seconds and the logo moves
            // at 2.0 seconds.
            if (_withAnimation) {
                float combatModeEnterAnimationWait = comabtModeInfo.GetEnterAnimationTime();
                float outTime = comabtModeInfo.GetOutAnimationTime();

                // The sequence is kept in a field, so other code can reach the running tween.
                typeCombatTitleSequence = DOTween.Sequence();
                typeCombatTitleSequence.AppendInterval(combatModeEnterAnimationWait);
                typeCombatTitleSequence.AppendCallback(() => {
                    comabtModeInfo.OutAnimation();
                });
                typeCombatTitleSequence.AppendInterval(outTime);
                typeCombatTitleSequence.AppendCallback(() => {
                    PlaceLogoInFinalPosition();
                    comabtModeInfo.InAnimation();
                });
            }
            else {
                PlaceLogoInFinalPosition();
            }
        }

        /// <summary>
        /// Copies the world position of the anchor and shrinks the logo to half its scale.
        /// </summary>
        private void PlaceLogoInFinalPosition() {
            combatModeLogoParent.transform.position = combatModeLogoFinalPosition.position;
            combatModeLogoParent.transform.localScale = Vector3.one * 0.5f;
        }

        public void ToggleCombatModeLogo(bool _toggle) {
            combatModeLogoParent.gameObject.SetActive(_toggle);
        }
    }

    [Serializable]
    public partial class ReplayIdleState: FSMState {
        public Text enemyCityLevel;
        public GameObject enemyClanInfo;
        public Text enemyClanName;
        public DivisionLogo enemyDivisionIcon;
        public Text enemyFame;
        public Text enemyNameLabel;
        public UIClanBanner enemyUiClanBanner;
        public GameObject enemyWinnerCup;
        public Text eventName;
        public MatchResult matchResult;
        public MatchSnapshot matchSnapshot;
        private NewCombatHud myOwner;
        public Text playerCityLevel;
        public DivisionLogo playerDivisionIcon;
        public Text playerFame;
        public Text playerNameLabel;
        public GameObject playerWinnerCup;
        public GameObject replayPanel;
        public RebornButton startReplay;

        public override void Init() {
            base.Init();

            // Same owner cast as the other states; the replay panel stays hidden until this state
            // is entered.
            myOwner = owner as NewCombatHud;

            // Hide by default
            replayPanel.gameObject.SetActive(false);
        }

        public override void Enter(Hashtable _parameters) {
            base.Enter(_parameters);

            // The click handler is removed again in Exit, so entering the state again does not add
            // it twice.
            startReplay.OnClickEvent += StartReplay_OnClickEvent;

            replayPanel.gameObject.SetActive(true);

            matchResult = CombatManager.Instance.ReplayMatchResult;

            // The snapshot is taken from the same replay result, so the labels and the winner
            // check describe the same match.
            matchSnapshot = CombatManager.Instance.ReplayMatchResult.matchSnapshot;
            eventName.text = RebornLocalization.Get(matchSnapshot.missionNameKey);
            eventName.ArabicFix();

            ConfigurePlayerAndEnemyInfo();

            startReplay.gameObject.SetActive(true);
            myOwner.surrenderButton.gameObject.SetActive(true);
            // The surrender button is reused here as a back button, so its label is switched to
            // the GO_BACK key.
            myOwner.surrenderButtonText.SetKey("GO_BACK");

            // Per default we show every name (for now..)
            myOwner.ToggleNames(true, true, true);
        }

        /// <summary>
        /// Undoes Enter: it removes the click handler and hides the panel, the start button and the
        /// surrender button.
        /// </summary>
        public override void Exit(FSMState _nextState) {
            base.Exit(_nextState);

            startReplay.OnClickEvent -= StartReplay_OnClickEvent;
            replayPanel.gameObject.SetActive(false);
            startReplay.gameObject.SetActive(false);
            myOwner.surrenderButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// The start button is hidden before the replay starts, so it cannot be clicked again while
        /// the replay is running.
        /// </summary>
        private void StartReplay_OnClickEvent(GameObject _source) {
            startReplay.gameObject.SetActive(false);
            myOwner.StartCombatReplay();
        }

        /// <summary>
        /// Configure the player and enemy info, including their UI and avatar 
        /// </summary>
        public void ConfigurePlayerAndEnemyInfo() {
            MatchSnapshot.MatchPlayerInfo myOwnerPlayerInfo;
            MatchSnapshot.MatchPlayerInfo enemyPlayerInfo;

            if (matchSnapshot.enemyInfo.ItsMe(GameFSM.userSaveGame.GetUserInfo())) {
                myOwnerPlayerInfo = matchSnapshot.enemyInfo;
                enemyPlayerInfo = matchSnapshot.playerInfo;
            }
            else {
                myOwnerPlayerInfo = matchSnapshot.playerInfo;
                enemyPlayerInfo = matchSnapshot.enemyInfo;
            }

            // Enemy's stats
            enemyNameLabel.text = enemyPlayerInfo.name;
            enemyNameLabel.ArabicFix();
            enemyFame.text = enemyPlayerInfo.fame.ToString();
            // The stored city level is shown plus one, so a stored 0 is displayed as "1".
            enemyCityLevel.text = (enemyPlayerInfo.cityLevel + 1).ToString();
            enemyDivisionIcon.Initialize(myOwner.leagueEvent, enemyPlayerInfo.division);

            // The clan block is shown only when the enemy has a clan; the banner level is worked
            // out from the clan XP.
            if (enemyPlayerInfo.HasClan()) {
                enemyClanInfo.gameObject.SetActive(true);

                enemyClanName.text = enemyPlayerInfo.clanName;
                enemyClanName.ArabicFix();
                enemyUiClanBanner.RefreshContent(enemyPlayerInfo.clanBanner, Clan.CalculateLevel(enemyPlayerInfo.clanXP));
            }
            else {
                enemyClanInfo.gameObject.SetActive(false);
            }

            // The cup is chosen by comparing ids with the recorded winner, and it is explicitly
            // switched on or off each time, so a reused panel never keeps a cup from an earlier
            // replay.
            if (enemyPlayerInfo.id == matchResult.winner.id) {
                enemyWinnerCup.gameObject.SetActive(true);
            }
            else {
                enemyWinnerCup.gameObject.SetActive(false);
            }

            // Player's stats
            playerNameLabel.text = myOwnerPlayerInfo.name;
            playerNameLabel.ArabicFix();
            playerFame.text = myOwnerPlayerInfo.fame.ToString();
            playerCityLevel.text = (myOwnerPlayerInfo.cityLevel + 1).ToString();
            playerDivisionIcon.Initialize(myOwner.leagueEvent, myOwnerPlayerInfo.division);
            
            // The player's cup uses the same id comparison against the recorded winner.
            if (myOwnerPlayerInfo.id == matchResult.winner.id) {
                playerWinnerCup.gameObject.SetActive(true);
            }
            else {
                playerWinnerCup.gameObject.SetActive(false);
            }
        }
    }

    [Serializable]
    public partial class ReplayState: FSMState {
        private NewCombatHud myOwner;
        public GameObject replayPanel;

        public override void Init() {
            base.Init();
            myOwner = owner as NewCombatHud;
        }

        /// <summary>
        /// During a replay the speed control is enabled and the auto button is disabled.
        /// </summary>
        public override void Enter(Hashtable _parameters) {
            base.Enter(_parameters);

            myOwner.ToggleSpeedButton(true);
            myOwner.ToggleAutoButton(false);

            replayPanel.gameObject.SetActive(true);
            myOwner.surrenderButton.gameObject.SetActive(true);

            // These are static events, so the handlers stay attached to TurnsManager until they
            // are removed.
            TurnsManager.OnTurnStepStarts += HandleOnTurnStepStarts;
            TurnsManager.OnTurnStepEnds += HandleOnTurnStepEnds;
            HandleOnTurnStepStarts(CombatManager.Instance.TurnsManager.StepTarget);                 // Show the controls of the executer of the first skill!

            // Only fighters present at Enter get the condition handler; fighters added later are
            // not hooked here.
            foreach (AbstractFighter fighter in CombatManager.Instance.GetFighters()) {
                fighter.OnConditionAdded += Fighter_OnConditionAdded;
            }
        }
    }
}
