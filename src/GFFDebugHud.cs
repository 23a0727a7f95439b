/*
 * Developer-only combat HUD that keeps itself only in debug builds or when the developer menu is
 * on, and never in video mode. When combat starts, HandleOnInitialize attaches to that combat
 * manager's turn-step and skill-point events and clones a text template once per turn target. Each
 * turn step then colours the matching clone green. Update polls the skills director every frame
 * for both sides' timers and trigger tick lists. Buttons and toggles, wired in OnEnable and
 * unwired in OnDisable, act on the CombatManager singleton to pause, add points, force a win or
 * loss, show the grid or switch which side gets placed.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A simple class that allows us to manage in-game level tools for developers.
/// </summary>
public partial class GFFDebugHud : MonoBehaviour
{
    public Button addEnemyPoints;
    public Button addPlayerPoints;
    public Text enemyPoints;
    public Text enemySkillsTimer;
    public Text enemySkillTriggerTimers;
    public Button hideButton;
    public Button hideSkillsButton;
    public Button pauseButton;
    public Text pauseLabel;
    public Toggle placeEnemies;
    public Text playerPoints;
    public Text playerSkillsTimer;
    public Text playerSkillTriggerTimers;
    public Toggle showGridToggle;
    public Text text;
    public Text turnTargetTemplate;

    /// <summary>
    /// Combat manager whose skill-point events are currently attached, kept so UnsubscribeCombat
    /// detaches from that same instance; null when nothing is attached.
    /// </summary>
    private CombatManager subscribedCombatManager;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        // Without a debug build or the developer menu, the HUD destroys itself at once, and video
        // mode removes it as well.
        if (Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled)
        {
            if (DeveloperMenu.VideoMode)
            {
                Destroy(gameObject);
            }
            else
            {
                // The static combat-start event is subscribed here, once per Awake, and removed in
                // OnDisable.
                CombatManager.OnCombatStarted += HandleOnInitialize;
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        // With no BaseMatch the label keeps whatever text it already had.
        if (CombatManager.Instance.BaseMatch != null)
        {
            text.text = CombatManager.Instance.BaseMatch.name;
            text.ArabicFix();
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnEnable()
    {
        // Each listener added here has a matching removal in OnDisable, so toggling the HUD off
        // and on does not stack duplicate handlers.
        showGridToggle.onValueChanged.AddListener(ShowGrid);

        placeEnemies.onValueChanged.AddListener(PlaceEnemies);
            addPlayerPoints.onClick.AddListener(AddPlayerPoints);
            addEnemyPoints.onClick.AddListener(AddEnemyPoints);

            hideSkillsButton.onClick.AddListener(HideSkills);
            pauseButton.onClick.AddListener(PauseGame);
            hideButton.onClick.AddListener(HideDebugHud);

    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDisable()
    {
            addEnemyPoints.onClick.RemoveListener(AddEnemyPoints);
            hideSkillsButton.onClick.RemoveListener(HideSkills);
            pauseButton.onClick.RemoveListener(PauseGame);
            hideButton.onClick.RemoveListener(HideDebugHud);

        showGridToggle.onValueChanged.RemoveListener(ShowGrid);

            CombatManager.OnCombatStarted -= HandleOnInitialize;

        placeEnemies.onValueChanged.RemoveListener(PlaceEnemies);
            addPlayerPoints.onClick.RemoveListener(AddPlayerPoints);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDestroy()
    {
        // The turn-step events are static, so they are detached here to stop them calling into a
        // destroyed component.
        UnsubscribeCombat();
    }
    private void UnsubscribeCombat()
    {
        // Removing a handler that was never added does nothing, so this is harmless before the
        // first combat start.
        TurnsManager.OnTurnStepStarts -= HandleOnTurnStep;
        TurnsManager.OnTurnStepStarts -= HandleOnTurnStepEnds;
        if (subscribedCombatManager != null)
        {
            subscribedCombatManager.skillPointsManagerEnemy.OnPointsModified -= _combatManager_skillPointsManagerEnemy_OnPointsModified;
            subscribedCombatManager.skillPointsManagerPlayer.OnPointsModified -= _combatManager_skillPointsManagerPlayer_OnPointsModified;
        }
        subscribedCombatManager = null;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        string _skillTriggerTimerString = string.Empty;

        // The "00.00" format pads to two integer digits and two decimals, so 3.456 shows as
        // "03.46".
        enemySkillsTimer.text = CombatManager.Instance.skillsAIDirector.defenderTimer.Counter.ToString("00.00");

        playerSkillsTimer.text = CombatManager.Instance.skillsAIDirector.attackerTimer.Counter.ToString("00.00");
        
        // GetTriggerDates(true) feeds the player panel and false feeds the enemy panel; each entry
        // becomes one "key Ticks: value" line.
        foreach (var skillTriggerTimes in CombatManager.Instance.skillsAIDirector.GetTriggerDates(true)) _skillTriggerTimerString += string.Format("{0} Ticks: {1} \n", skillTriggerTimes.Key, skillTriggerTimes.Value);

        playerSkillTriggerTimers.text = _skillTriggerTimerString;

        // Reset so the enemy list does not append to the player list built above.
        _skillTriggerTimerString = string.Empty;
        
        foreach (var skillTriggerTimes in CombatManager.Instance.skillsAIDirector.GetTriggerDates(false)) _skillTriggerTimerString += string.Format("{0} Ticks: {1} \n", skillTriggerTimes.Key, skillTriggerTimes.Value);

        enemySkillTriggerTimers.text = _skillTriggerTimerString;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void HandleOnInitialize(CombatManager _combatManager)
    {
        // Detaching from the previous combat manager first keeps repeated combat starts from
        // doubling every handler.
        UnsubscribeCombat();
        subscribedCombatManager = _combatManager;
        TurnsManager.OnTurnStepStarts += HandleOnTurnStep;

        TurnsManager.OnTurnStepStarts += HandleOnTurnStepEnds;
            _combatManager.skillPointsManagerEnemy.OnPointsModified += _combatManager_skillPointsManagerEnemy_OnPointsModified;
            _combatManager.skillPointsManagerPlayer.OnPointsModified += _combatManager_skillPointsManagerPlayer_OnPointsModified;
            // Only the enemy label is refreshed here; the player label waits for its first
            // OnPointsModified event.
            UpdateEnemySkillPoints();

        // The template is activated so clones are created active, then deactivated afterwards so
        // only the clones show.
        turnTargetTemplate.gameObject.SetActive(true);

        // Targets come from CombatManager.Instance rather than the _combatManager argument.
        foreach (var item in CombatManager.Instance.TurnsManager.GetListOfTurnTargets())
        {
            var _text = Instantiate(turnTargetTemplate);

            // Passing false keeps the template's local layout values instead of preserving world
            // position.
            _text.transform.SetParent(turnTargetTemplate.transform.parent, false);

            _text.name = item.GetGameObject().name;

            // HandleOnTurnStep matches on this text, so the label must equal the target's
            // GameObject name.
            _text.text = item.GetGameObject().name;
        }

        turnTargetTemplate.gameObject.SetActive(false);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void _combatManager_skillPointsManagerEnemy_OnPointsModified(int _newQuantity, int _oldQuantity, bool _silently)
    {
        UpdateEnemySkillPoints();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void _combatManager_skillPointsManagerPlayer_OnPointsModified(int _newQuantity, int _oldQuantity, bool _silently)
    {
        UpdatePlayerSkillPoints();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void HandleOnTurnStep(ITurnTarget _target)
    {
        int _count = 0;

        Transform _t = default(Transform);
        var _text = default(Text);
        {

            // Walks every child of the template's parent, including the hidden template and clones
            // from earlier combats; each child must carry a Text component, and it turns green if
            // its text equals the target's name and white otherwise.
            while (_count < turnTargetTemplate.transform.parent.childCount)
            {
                _t = turnTargetTemplate.transform.parent.GetChild(_count);

                _text = _t.GetComponent<Text>();

                if (_text.text == _target.GetGameObject().name)
                {
                    _text.color = Color.green;
                }
                else
                {
                    _text.color = Color.white;
                }

                _count++;
            }
        }
    }
    /// <summary>
    /// Attached to OnTurnStepStarts alongside HandleOnTurnStep.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void HandleOnTurnStepEnds(ITurnTarget _target)
    {
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Exit() => CombatManager.Instance.Exit(CombatManager.EXIT_REASON.MATCH_ENDED, false, false);
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Retry() => GameFSM.Instance.RetryCombatOnlyForDevelopment();
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void InstantWin()
    {
        AbstractFighter _fighter = null;

        // Outside the combat state, combat is started first so the fighters can take damage.
        if (CombatManager.Instance.Fsm.GetCurrentState() != CombatManager.Instance.combatState)
        {
            CombatManager.Instance.StartCombat();
        }

        // InstantWin damages the set returned by GetFighters(); InstantLose uses
        // GetFighters(true).
        var _fighters = CombatManager.Instance.GetFighters();

        int _count = 0;

        while (_count < _fighters.Length)
        {
            _fighter = _fighters[_count];

            // Once the state machine reaches lastDeathState, the remaining fighters in the array
            // are skipped.
            if (CombatManager.Instance.Fsm.GetCurrentState() != CombatManager.Instance.lastDeathState)
            {
                // Dealing float.MaxValue damage exceeds any finite life value.
                _fighter.MyLifeModule.DoDamage(float.MaxValue);
            }

            _count++;
        }

        // When no rounds remain, the HUD hides itself.
        if (!CombatManager.Instance.ThereAreMoreRounds(true))
        {
            HideDebugHud();
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void InstantLose()
    {
        AbstractFighter _fighter = null;

        if (CombatManager.Instance.Fsm.GetCurrentState() != CombatManager.Instance.combatState)
        {
            CombatManager.Instance.StartCombat();
        }

        // The true argument selects a different fighter set than InstantWin uses.
        var _fighters = CombatManager.Instance.GetFighters(true);

        int _count = 0;

        while (_count < _fighters.Length)
        {
            _fighter = _fighters[_count];

            if (CombatManager.Instance.Fsm.GetCurrentState() != CombatManager.Instance.lastDeathState)
            {
                _fighter.MyLifeModule.DoDamage(float.MaxValue);
            }

            _count++;
        }

        if (!CombatManager.Instance.ThereAreMoreRounds(true))
        {
            HideDebugHud();
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void HideDebugHud() => gameObject.SetActive(false);
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void HideSkills() => addPlayerPoints.transform.parent.gameObject.SetActive(false);
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ShowGrid(bool _value)
    {
        // The flag is stored and then applied through ToggleGrid.
        CombatManager.Instance.Grid.showGrid = _value;
        CombatManager.Instance.Grid.ToggleGrid(_value);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void PlaceEnemies(bool _value)
    {
        // The toggle only has an effect during fighter placement or idle; turning it on sets
        // isPlayer to false.
        if (CombatManager.Instance.Fsm.GetCurrentState() == CombatManager.Instance.placeFighterState
            || CombatManager.Instance.Fsm.GetCurrentState() == CombatManager.Instance.idleState)
        {
            CombatManager.Instance.placeFighterState.isPlayer = !_value;
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UpdatePlayerSkillPoints()
    {
        playerPoints.text = CombatManager.Instance.skillPointsManagerPlayer.SkillPoints.ToString();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UpdateEnemySkillPoints()
    {
        enemyPoints.text = CombatManager.Instance.skillPointsManagerEnemy.SkillPoints.ToString();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddPlayerPoints() => CombatManager.Instance.skillPointsManagerPlayer.AddSkillPoints(100);
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddEnemyPoints() => CombatManager.Instance.skillPointsManagerEnemy.AddSkillPoints(100);
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void PauseGame()
    {
        // The label is set from CombatPaused as read after the toggle, so it follows the state
        // actually reached.
        CombatManager.Instance.TogglePause(!CombatManager.Instance.CombatPaused);

        if (CombatManager.Instance.CombatPaused)
        {
            pauseLabel.text = "Resume";
        }
        else
        {
            pauseLabel.text = "Pause";
        }
    }
}
