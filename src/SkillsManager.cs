/*
 * Runs skill use in combat. Selecting a skill card through SkillCombatInfo starts a per-frame loop
 * in Update. The loop picks the card's fighter as executer, gathers target candidates and tracks
 * the fighter under the pointer. On release it calls DragSkillEnds, which checks the skill with
 * CanApplySkill and then runs it with ApplyActiveSkill. RegisterSkills hooks passive skills to
 * fighter, combat and turn events, and those hooks call ApplyPassiveSkill. Both paths create one
 * action controller per affected fighter and register stat and damage modifiers while it runs. An
 * executer+target+skill id map catches duplicates, and per-fighter SkillRegistry use counts raise
 * the cost of each reuse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Settworks.Hexagons;


/// <summary>
/// Gladiators valley skill manager. This is the executer of all the skill related things from
/// applying skill to showing UI and keeping memory of past used skills.
/// </summary>
public partial class SkillsManager : MonoBehaviour
{
    /// <summary>
    /// Played as a 2D UI sound when DragSkillEnds gets a non-empty error from CanApplySkill.
    /// </summary>
    public AudioClip cantApplySkill;
    /// <summary>
    /// GetSkillHit picks this mask for MYSELF and SOME_ALLY targets, and for ENEMY targets when
    /// _hitExecuter is set.
    /// </summary>
    public LayerMask playerGladiatorsMask;
    public LayerMask enemyGladiatorsMask;
    /// <summary>
    /// Used for FLOOR raycasts, including the per-frame pointer tracking in Update, whatever the
    /// skill's target type.
    /// </summary>
    public LayerMask floorMask;
    /// <summary>
    /// Largest world distance allowed between the pointer hit point and the nearest candidate
    /// fighter before SelectTargetIfAny rejects it. With 0.5, a fighter 0.4 away is selected and
    /// one 0.6 away is not.
    /// </summary>
    public float snapUmbral = 0.5f;
    /// <summary>
    /// GetSkillFinalCost evaluates this curve at the count of earlier uses, and the result scales
    /// the extra cost added to the base cost.
    /// </summary>
    public AnimationCurve skillCostModifierByUses = new AnimationCurve();
    /// <summary>
    /// Gate for Update's drag loop; only ToggleSkillsClickAndDrag changes it.
    /// </summary>
    private bool skillClickDragUpdate;
    /// <summary>
    /// Card whose skill and fighter the drag loop uses. It is not cleared on deselection, only
    /// replaced when another card is selected.
    /// </summary>
    private SkillCombatInfo draggingSkillCombatInfo;
    /// <summary>
    /// Keyed by GetFighterId, with one SkillRegistry per active skill, filled by RegisterSkills.
    /// Registering the same fighter twice appends a second entry per skill, and lookups use the
    /// first match.
    /// </summary>
    private readonly Dictionary<string, List<SkillRegistry>> playerSkills = new Dictionary<string, List<SkillRegistry>>();
    /// <summary>
    /// Maps a GetActionId string to the first running controller for that executer, target and
    /// skill. The entry is removed when that controller finishes, and later identical casts may
    /// merge into it.
    /// </summary>
    private readonly Dictionary<string, ActionController> activeSkillsDuplicateList = new Dictionary<string, ActionController>();
    /// <summary>
    /// Same idea for passive skills, but only skills with avoidDuplicates are recorded here, so a
    /// second identical passive is refused rather than merged.
    /// </summary>
    private readonly Dictionary<string, PassiveActionController> passiveSkillsDuplicateList = new Dictionary<string, PassiveActionController>();


    #region Delegates

    /// <summary>
    /// _isDuplicated carries the merge flag, _interrupted the result of InterruptAndExecuteSkill,
    /// and _inmediate whether the action started at once or was merged into a running one.
    /// </summary>
    public delegate void HandleSkillApplied(SkillScriptableObject _skill, ActionController _action, bool _isDuplicated, bool _interrupted, bool _inmediate);
    public delegate void HandlePassiveSkillEvaluated(PassiveSkillSO _skill, AbstractFighter _executer, AbstractFighter[] _targets);
    /// <summary>
    /// _readableEffect is the text returned by the controller's GetReadableEffect for the given
    /// _positive flag.
    /// </summary>
    public delegate void HandlePassiveSkillApplied(PassiveSkillSO _skill, PassiveActionController _action, AbstractFighter _executer, AbstractFighter _target, bool _positive, string _readableEffect);
    public delegate void HandleSkillCancelled(SkillScriptableObject _skill, ActionController _action);
    public delegate void HandleFighterSelected(AbstractFighter _fighter);
    public delegate void HandleActiveSkillActionCreated(ActionController _action);

    /// <summary>
    /// Called when skill is applied
    /// </summary>
    public event HandleSkillApplied OnSkillApplied;

    /// <summary>
    /// Called when a passive skill is evaluated but not applied
    /// </summary>
    public event HandlePassiveSkillEvaluated OnPassiveSkillEvaluated;

    /// <summary>
    /// Called when passive skill is applied
    /// </summary>
    public event HandlePassiveSkillApplied OnPassiveSkillApplied;

    /// <summary>
    /// Called when a skill dragging is cancelled for any reason
    /// </summary>
    public event HandleSkillCancelled OnSkillCancelled;

    /// <summary>
    /// Raised by Update on the first frame after a card is selected, with that card's fighter.
    /// </summary>
    public event HandleFighterSelected OnExecuterSelected;

    /// <summary>
    /// Called when and active skill action is created
    /// </summary>
    public event HandleActiveSkillActionCreated OnActiveSkillActionCreated;

    /// <summary>
    /// Called when the target for the current skill changes
    /// </summary>
    public event Action<AbstractFighter, AbstractFighter> OnSkillTargetChange;

    #endregion

    #region Variables

    /// <summary>
    /// Set true in Update when a release is handled and reset in this component's LateUpdate. It is
    /// only true for part of that one frame, and readers see it only if they run in between.
    /// </summary>
    public static bool SkillApplied { get; private set; } = false;
    /// <summary>
    /// Null means Update picks the card's fighter as executer on its next frame and does nothing
    /// else that frame.
    /// </summary>
    public AbstractFighter SelectedExecuter { get; private set; } = null;
    public AbstractFighter SelectedSkillTarget { get; private set; } = null;
    /// <summary>
    /// Cleared and refilled every drag frame, and replaced with fresh lists when a new round is
    /// configured. CanApplySkill reads its count.
    /// </summary>
    public List<AbstractFighter> SkillTargetCandidates { get; private set; }
    public List<AbstractFighter> SkillExecuterCandidates { get; private set; }

    #endregion

    #region Skill registry

    /// <summary>
    /// Each fighter has a list of skill registries containing the skills that each fighter can execute.
    /// </summary>
    public partial class SkillRegistry
    {
        /// <summary>
        /// Number of times ApplyActiveSkill charged this skill for this fighter in the match.
        /// </summary>
        public ActiveSkillSO skill;
        public int uses;
        /// <summary>
        /// Cost charged on the most recent use. GetSkillFinalCost does not read it.
        /// </summary>
        public int lastCost;

        /// <summary>
        /// uses and lastCost start at zero, so the first use is charged the plain level cost.
        /// </summary>
        public SkillRegistry(ActiveSkillSO _skill)
        {
            skill = _skill;
        }

    }

    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Subscribes to the static card-selection event, which OnDestroy removes. The candidate lists
    /// are created here so Update and CanApplySkill never see them null.
    /// </summary>
    void Awake()
    {
        SkillCombatInfo.OnSkillStatusChanged += SkillStatusModified;
        SkillTargetCandidates = new List<AbstractFighter>();
        SkillExecuterCandidates = new List<AbstractFighter>();
    }

    /// <summary>
    /// Needs CombatManager.Instance to exist by Start. These subscriptions are removed in
    /// OnDisable.
    /// </summary>
    void Start()
    {
        CombatManager.Instance.OnFighterAdded += HandleOnFighterAdded;
        CombatManager.Instance.OnFighterRemoved += HandleOnFighterRemoved;
        CombatManager.Instance.OnNextRoundConfigured += CombatManager_Instance_OnNextRoundConfigured;
        CombatManager.Instance.OnLastDeathState += HandleOnLastDeathState;
    }

    /// <summary>
    /// Clearing the events drops all external subscribers. Detaching from the static event stops a
    /// destroyed manager from being called back.
    /// </summary>
    void OnDestroy()
    {
        OnSkillApplied = null;
        OnPassiveSkillEvaluated = null;
        OnSkillCancelled = null;
        OnExecuterSelected = null;
        OnActiveSkillActionCreated = null;
        OnSkillTargetChange = null;
        SkillCombatInfo.OnSkillStatusChanged -= SkillStatusModified;
    }

    void OnDisable()
    {
        if (CombatManager.Instance != null)
        {
            CombatManager.Instance.OnFighterAdded -= HandleOnFighterAdded;
            CombatManager.Instance.OnFighterRemoved -= HandleOnFighterRemoved;
            CombatManager.Instance.OnLastDeathState -= HandleOnLastDeathState;
            CombatManager.Instance.OnNextRoundConfigured -= CombatManager_Instance_OnNextRoundConfigured;
        }
    }

    /// <summary>
    /// Does nothing until a card is selected. The first frame only picks the executer. Later frames
    /// rebuild target candidates, track the pointed fighter while the button is held (or every
    /// frame in the editor), and resolve the skill on release.
    /// </summary>
    void Update()
    {
        if (!skillClickDragUpdate) return;

        SkillScriptableObject activeSkill = draggingSkillCombatInfo.Skill;

        // Returning here delays target gathering by one frame, so the executer's
        // OnExecuterSelected listeners run first.
        if (SelectedExecuter == null)
        {
            SkillExecuterCandidates.Clear();
            SkillExecuterCandidates.Add(draggingSkillCombatInfo.Fighter);
            SelectedExecuter = draggingSkillCombatInfo.Fighter;

            if (OnExecuterSelected != null) OnExecuterSelected(SelectedExecuter);
            return;
        }

        // Register available targets based on what the skill is intented for.
        SkillTargetCandidates.Clear();
        AbstractFighter[] availableTargets = null;
        // A FLOOR skill with secondarySkillTarget NONE gets no candidates, and availableTargets
        // stays null.
        if (activeSkill.skillTarget != SkillTarget.FLOOR)
        {
            availableTargets = GetAvailableTargets(activeSkill, SelectedExecuter, activeSkill.skillTarget);
            SkillTargetCandidates.AddRange(availableTargets);
        }
        else if (activeSkill.skillTarget == SkillTarget.FLOOR && activeSkill.secondarySkillTarget != SkillTarget.NONE)
        {
            availableTargets = GetAvailableTargets(activeSkill, SelectedExecuter, activeSkill.secondarySkillTarget);
            SkillTargetCandidates.AddRange(availableTargets);
        }

        // While a give-order drag runs or has just finished, candidates are still refreshed but
        // pointer tracking and release handling are skipped.
        if (DragToGiveOrderController.Dragging || DragToGiveOrderController.DragDone) return;

        // Dragging an skill
        if (Application.isEditor || Input.GetMouseButton(0))
        {
            // The pointer always hits the floor layer here. A fighter is chosen from the hit
            // point, not from a fighter collider.
            RaycastHit hit = GetSkillHit(SkillTarget.FLOOR);
            if (hit.transform != null)
            {
                AbstractFighter fighterHit = SelectTargetIfAny(hit.point, availableTargets);
                // OnSkillTargetChange gets (new, previous) only on a change. Clearing the target
                // on a floor miss below does not raise it.
                if (SelectedSkillTarget != fighterHit)
                {
                    if (OnSkillTargetChange != null)
                        OnSkillTargetChange(fighterHit, SelectedSkillTarget);
                    SelectedSkillTarget = fighterHit;
                }
            }
            else
            {
                SelectedSkillTarget = null;
            }
        }

        // A press over a UI element ends this frame early. Outside the editor the check uses the
        // first touch's finger id.
        if (Input.GetMouseButtonDown(0))
        {
            if (Application.isEditor)
            {
                if (EventSystem.current.IsPointerOverGameObject()) return;
            }
            else
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    if (EventSystem.current.IsPointerOverGameObject(touch.fingerId)) return;
                }
            }
        }
        // Wait until mouse button is released
        else if (Input.GetMouseButtonUp(0))
        {
            if (SelectedExecuter != null && SelectedSkillTarget != null)
            {
                DragSkillEnds(draggingSkillCombatInfo, activeSkill);
                SkillApplied = true;
            }
            else if (SelectedExecuter != null && SelectedSkillTarget == null && activeSkill.skillTarget == SkillTarget.FLOOR)
            {
                DragSkillEnds(draggingSkillCombatInfo, activeSkill);
                SkillApplied = true;
            }
            else
            {
                DragSkillEnds(draggingSkillCombatInfo, activeSkill);
                SkillApplied = true;
            }
        }
    }

    /// <summary>
    /// Runs after every Update this frame, so SkillApplied never stays true into the next frame.
    /// </summary>
    void LateUpdate()
    {
        SkillApplied = false;
    }

    #endregion

    #region Initialize

    public void Initialize(params AbstractFighter[] _fighters)
    {
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Ignores deselection of a card other than the one being dragged. Otherwise it stops the loop
    /// (DragSkillEnds returns at once because the skill passed is null). If the card was selected,
    /// it stores it, clears executer and target so Update picks them again, and restarts the loop.
    /// </summary>
    private void SkillStatusModified(SkillCombatInfo _info, SkillScriptableObject _activeSkill, bool _selected)
    {
        if (!_selected && _info != draggingSkillCombatInfo)
        {
            return;
        }
        DragSkillEnds(draggingSkillCombatInfo, null);
        ToggleSkillsClickAndDrag(false);
        if (!_selected)
        {
            return;
        }
        draggingSkillCombatInfo = _info;
        SelectedExecuter = null;
        SelectedSkillTarget = null;
        ToggleSkillsClickAndDrag(true);
    }

    /// <summary>
    /// Returns without any effect when the skill is null or _forceEnd is set. Otherwise it raycasts
    /// for the skill's target type, checks the selected executer and target, applies or plays the
    /// failure sound, and reports the attempt to EventTracker.
    /// </summary>
    private void DragSkillEnds(SkillCombatInfo _info, SkillScriptableObject _activeSkill, bool _forceEnd = false)
    {
        if (_activeSkill == null)
        {
            return;
        }

        if (_forceEnd)
        {
            return;
        }

        bool success = false;
        RaycastHit hitCheck = new RaycastHit();
        hitCheck = GetSkillHit(_activeSkill.skillTarget);
        // Passing null executer and target makes CanApplySkill use SelectedExecuter and
        // SelectedSkillTarget. _showErrors true shows the localized message.
        string errorString = CanApplySkill(_activeSkill, hitCheck.point, null, null, true);
        success = string.IsNullOrEmpty(errorString);

        if (success)
        {
            // Position order: the raycast hit point if something was hit, else the executer's
            // position for MYSELF, else the target's position for ENEMY or SOME_ALLY, else
            // Vector3.zero.
            Vector3 position = Vector3.zero;
            if (hitCheck.transform != null)
            {
                position = hitCheck.point;
            }
            else if (_activeSkill.skillTarget == SkillTarget.MYSELF)
            {
                position = SelectedExecuter.MyTransform.position;
            }
            else if (_activeSkill.skillTarget == SkillTarget.ENEMY || _activeSkill.skillTarget == SkillTarget.SOME_ALLY)
            {
                position = SelectedSkillTarget.MyTransform.position;
            }

            // _auto is false, so ApplyActiveSkill shows a failure message, and interruption
            // depends only on the skill and the controller's ShouldInterrupt.
            ApplyActiveSkill(_activeSkill as ActiveSkillSO, SelectedExecuter, SelectedSkillTarget, position, false);
        }
        else
        {
            SoundManager.Instance.Play2DSound(cantApplySkill, SoundManager.SoundMangerAudiomixers.UI);
        }

        // Only fighters with data are tracked, and only when no replay is available. On success
        // errorString is empty.
        if (_info.Fighter.HasData() && !CombatManager.Instance.IsReplayAvailable)
        {
            EventTracker.Instance.SkillUsed(_info.Fighter.Data, CombatManager.Instance.MatchSnapshot, _activeSkill, CombatManager.Instance, errorString);
        }
    }

    /// <summary>
    /// Every fighter CombatManager adds gets its passive hooks and active skill registries at once.
    /// </summary>
    private void HandleOnFighterAdded(AbstractFighter _fighter, bool _isPlayer)
    {
        RegisterSkills(_fighter, true);
    }

    private void HandleOnFighterRemoved(AbstractFighter _fighter, bool _isPlayer)
    {

    }

    /// <summary>
    /// After the last death of a round the drag loop stops, and no further releases are handled.
    /// </summary>
    private void HandleOnLastDeathState(bool _gameOver, bool _surrender, bool _thereAreMorerounds)
    {
        ToggleSkillsClickAndDrag(false);
    }

    /// <summary>
    /// A new round drops the previous executer, target and candidate lists. The drag flag itself is
    /// left as it is.
    /// </summary>
    private void CombatManager_Instance_OnNextRoundConfigured(bool _gameOver)
    {
        SelectedExecuter = null;
        SkillExecuterCandidates = new List<AbstractFighter>();
        SelectedSkillTarget = null;
        SkillTargetCandidates = new List<AbstractFighter>();
    }

    /// <summary>
    /// Hooks each passive skill to its trigger, adds a SkillRegistry per active skill, and
    /// subscribes HandleOnKill. Calling it twice for one fighter doubles every hook and registry.
    /// </summary>
    public void RegisterSkills(AbstractFighter _fighter, bool _combatNotStarted)
    {
        foreach (PassiveSkillSO passiveSkill in _fighter.passiveSkills)
        {
            PassiveSkillSO.APPLY_EVENT passiveEvent = passiveSkill.applyEvent;

            CombatManager.HandleShowingResults showingResultsHandler = null;
            CombatManager.HandleFighterAdded removedFighterHandler = null;
            CombatManager.HandleFighterAdded removedFighterHandler2 = null;
            TurnsManager.TurnStepHandler turnStepHandler = null;

            // Each lambda captures the current passiveSkill and _fighter. The foreach variable is
            // fresh per iteration, so each hook applies its own skill.
            switch (passiveEvent)
            {
                case PassiveSkillSO.APPLY_EVENT.Area:
                    {
                        PassiveAreaActionHelper.CreatePassiveAreaActionHelper(_fighter, passiveSkill);
                        break;
                    }
                case PassiveSkillSO.APPLY_EVENT.OnAttackHit:
                    {
                        // The handler returns the attack result unchanged. The passive is applied
                        // with a null target, which ApplyPassiveSkill turns into the fighter
                        // itself.
                        _fighter.OnAttack += (_attackResult) =>
                        {
                            ApplyPassiveSkill(passiveSkill, _fighter, null);
                            return _attackResult;
                        };
                        break;
                    }
                case PassiveSkillSO.APPLY_EVENT.OnAttackReceived:
                    {
                        // The attacker is passed as optional target, so single-target passives on
                        // this trigger hit whoever struck the fighter.
                        _fighter.OnAttackReceived += (_attacker, _attackType, _totalDamage) => ApplyPassiveSkill(passiveSkill, _fighter, _attacker);
                        break;
                    }
                case PassiveSkillSO.APPLY_EVENT.OnCity:
                    {
                        break;
                    }
                case PassiveSkillSO.APPLY_EVENT.OnCombatEnds:
                    {
                        // Runs when results are shown. The paired removal handler compares
                        // GameObjects and unsubscribes both delegates once this fighter leaves
                        // combat, so a removed fighter does not trigger it.
                        showingResultsHandler = (_matchResult, _time) => ApplyPassiveSkill(passiveSkill, _fighter, null);
                        CombatManager.Instance.OnShowingResults += showingResultsHandler;

                        removedFighterHandler2 = (_removedFighter, _isPlayer) =>
                        {
                            if (_removedFighter.GetGameObject() == _fighter.GetGameObject())
                            {
                                CombatManager.Instance.OnShowingResults -= showingResultsHandler;
                                CombatManager.Instance.OnFighterRemoved -= removedFighterHandler2;
                            }
                        };
                        CombatManager.Instance.OnFighterRemoved += removedFighterHandler2;
                        break;
                    }
                case PassiveSkillSO.APPLY_EVENT.OnCombatStart:
                    {
                        // Applied at once during registration, since the fighter is being added to
                        // combat now.
                        ApplyPassiveSkill(passiveSkill, _fighter, null);
                        break;
                    }
                case PassiveSkillSO.APPLY_EVENT.OnDie:
                    {
                        // This hook is never removed here and lives as long as the fighter's life
                        // module.
                        _fighter.MyLifeModule.OnKill += (_who) => ApplyPassiveSkill(passiveSkill, _fighter, null);
                        break;
                    }
                case PassiveSkillSO.APPLY_EVENT.OnEndStep:
                    {
                        // TurnsManager.OnTurnStepEnds is static and fires for every fighter. The
                        // GameObject check limits it to this fighter, and the removal handler
                        // detaches it when the fighter leaves combat.
                        turnStepHandler = (_target) =>
                        {
                            if (_target.GetGameObject() == _fighter.GetGameObject())
                            {
                                ApplyPassiveSkill(passiveSkill, _fighter, null);
                            }
                        };

                        TurnsManager.OnTurnStepEnds += turnStepHandler;

                        removedFighterHandler = (_removedFighter, _isPlayer) =>
                        {
                            if (_removedFighter.GetGameObject() == _fighter.GetGameObject())
                            {
                                TurnsManager.OnTurnStepEnds -= turnStepHandler;
                                CombatManager.Instance.OnFighterRemoved -= removedFighterHandler;
                            }
                        };
                        CombatManager.Instance.OnFighterRemoved += removedFighterHandler;
                        break;
                    }
            }
        }

        // Registries are keyed by fighter id, so two fighters sharing an id share one list.
        foreach (ActiveSkillSO activeSkill in _fighter.activeSkills)
        {
            string fighterId = _fighter.GetFighterId();
            if (!playerSkills.ContainsKey(fighterId))
                playerSkills.Add(fighterId, new List<SkillRegistry>());

            playerSkills[fighterId].Add(new SkillRegistry(activeSkill));
        }
        _fighter.MyLifeModule.OnKill += HandleOnKill;
    }

    /// <summary>
    /// Expects the killed GameObject to carry an AbstractFighter. Only the subscription is removed;
    /// the fighter's registries stay in playerSkills.
    /// </summary>
    private void HandleOnKill(GameObject _who)
    {
        var fighter = _who.GetComponent<AbstractFighter>();
        fighter.MyLifeModule.OnKill -= HandleOnKill;
    }

    /// <summary>
    /// Same selection as the position overload, using the fighter's own position as the query
    /// point.
    /// </summary>
    private AbstractFighter SelectTargetIfAny(AbstractFighter fighterInCell, AbstractFighter[] availableExecuters)
    {
        return SelectTargetIfAny(fighterInCell.MyTransform.position, availableExecuters);
    }

    /// <summary>
    /// Finds the candidate nearest to the hex containing _position, then rejects it if its world
    /// position is more than snapUmbral from the raw point. For example, a point at (1,0,0) and a
    /// fighter at (1,0,0.4) give 0.4, which is accepted.
    /// </summary>
    private AbstractFighter SelectTargetIfAny(Vector3 _position, AbstractFighter[] _availableTargets)
    {
        AbstractFighter fighter = null;

        GFFGrid grid = CombatManager.Instance.Grid;
        fighter = grid.GetNearestFighter(HexCoord.AtPosition(_position), _availableTargets);
        if (fighter != null)
        {
            Vector3 dif = fighter.MyTransform.position - _position;
            if (dif.magnitude > snapUmbral)
            {
                fighter = null;
            }
        }

        return fighter;
    }

    /// <summary>
    /// Returns an empty string when the skill can be used, else a localization key. It checks
    /// executer readiness, then presence of executer and target, then sides, then the target's
    /// interruptibility, then position. For ENEMY skills the interrupt check still runs after a
    /// side mismatch, so TARGET_EXECUTING_SKILL_ERROR wins when both fail.
    /// </summary>
    public string CanApplySkill(SkillScriptableObject _skill, Vector3 _position, AbstractFighter _executer = null, AbstractFighter _target = null, bool _showErrors = false)
    {
        bool canApply = true;
        string errorString = string.Empty;

        // Fetch in-state executer and target
        if (_executer == null)
        {
            _executer = SelectedExecuter;
        }
        if (_target == null)
        {
            _target = SelectedSkillTarget;
        }

        // With no executer at all, the readiness check is skipped and the later checks decide.
        if (_executer != null)
        {
            canApply = _executer.IsReadyToExecuteSkill();
            if (!canApply)
            {
                errorString = "CANT_EXECUTE_SKILL";
            }
        }

        if (canApply)
        {
            // Skills aimed at a fighter need both an executer and a target; FLOOR skills do not.
            if (_skill.skillTarget == SkillTarget.MYSELF || _skill.skillTarget == SkillTarget.ENEMY || _skill.skillTarget == SkillTarget.SOME_ALLY)
            {
                if (_executer == null || _target == null)
                {
                    if (_executer == null && SkillExecuterCandidates.Count == 0)
                    {
                        errorString = "SKILL_TARGET_ERROR";
                    }
                    else if (_target == null && SkillTargetCandidates.Count == 0)
                    {
                        errorString = "SKILL_TARGET_ERROR";
                    }
                    else
                    {
                        errorString = "SKILL_TARGET_ERROR";
                    }

                    canApply = false;
                }
            }
        }

        // MYSELF and SOME_ALLY need both fighters on the same IsPlayer side. Only SOME_ALLY also
        // checks range and grid position.
        if (canApply && (_skill.skillTarget == SkillTarget.MYSELF || _skill.skillTarget == SkillTarget.SOME_ALLY))
        {
            if (_executer.IsPlayer != _target.IsPlayer)
            {
                errorString = "SKILL_TARGET_ERROR";
                canApply = false;
            }
            else if (_skill.skillTarget == SkillTarget.SOME_ALLY)
            {
                canApply = CheckSkillValidPosition(_skill, _position, _executer, _showErrors);
                if (!canApply)
                {
                    errorString = "SKILL_POSITION_ERROR";
                }
            }
        }
        else if (canApply && (_skill.skillTarget == SkillTarget.ENEMY))
        {
            if (_executer.IsPlayer == _target.IsPlayer)
            {
                errorString = "SKILL_TARGET_ERROR";
                canApply = false;
            }
            if (!_target.CanBeInterrupted())
            {
                errorString = "TARGET_EXECUTING_SKILL_ERROR";
                canApply = false;
            }
            if (canApply)
            {
                canApply = CheckSkillValidPosition(_skill, _position, _executer, _showErrors);
                if (!canApply)
                {
                    errorString = "SKILL_POSITION_ERROR";
                }
            }
        }
        else if (canApply && (_skill.skillTarget == SkillTarget.FLOOR))
        {
            if (_executer == null)
            {
                errorString = "SKILL_TARGET_ERROR";
                canApply = false;
            }
            else
            {
                canApply = CheckSkillValidPosition(_skill, _position, _executer, _showErrors);
                if (!canApply)
                {
                    errorString = "SKILL_POSITION_ERROR";
                }
            }
        }

        // Errors are localized and shown only on request. The raw key is returned either way.
        if (_showErrors && !string.IsNullOrEmpty(errorString))
        {
            string formatted = RebornLocalization.Get(errorString);
            ErrorMessageManager.Instance.ShowError(formatted, true);
        }

        return errorString;
    }

    /// <summary>
    /// Valid when three things hold: the hex at _position is within the skill's area in hex
    /// distance from the executer (areas of 0 or less skip this), the hex is inside the grid, and
    /// for FLOOR skills the cell's CanStay is true. For example, with area 3, a hex 4 steps away
    /// fails.
    /// </summary>
    public bool CheckSkillValidPosition(SkillScriptableObject _skill, Vector3 _position, AbstractFighter _executer, bool _showErrors = false)
    {
        bool valid = true;
        HexCoord coord = HexCoord.AtPosition(_position);
        float area = -1;

        // Apply range of area
        int skillLevel = 0;
        // The active-skill level comes from the fighter's data; fighters without data use level 0.
        if (_executer.HasData())
        {
            skillLevel = _executer.Data.GetSkillLevel(_skill.ID(), false);
        }

        area = _skill.GetArea(skillLevel);
        if (area > 0)
        {
            float distance = HexCoord.Distance(_executer.GetPoint(), coord);
            if (area != -1 && distance > area)
            {
                valid = false;
            }
        }

        if (valid)
        {
            valid = CombatManager.Instance.Grid.IsInsideGrid(coord);
        }

        // Only for skills targeting floor
        if (valid && _skill.skillTarget == SkillTarget.FLOOR)
        {
            GFFGridCell cell = CombatManager.Instance.Grid.GetCell(coord);
            if (!cell.CanStay)
            {
                valid = false;
            }
        }

        return valid;
    }

    /// <summary>
    /// Applies the active skill.
    /// </summary>
    /// <returns><c>true</c>, if active skill was applied, <c>false</c> otherwise.</returns>
    /// <param name="_skill">Skill.</param>
    /// <param name="_target">Target.</param>
    /// <param name="_executer">Executer.</param>
    /// <param name="_position">Position.</param>
    /// <param name="_auto">Auto.</param>
    public bool ApplyActiveSkill(ActiveSkillSO _skill, AbstractFighter _executer, AbstractFighter _target, Vector3 _position, bool _auto)
    {
        // Refuses while the executer is busy. It works out the affected fighters from the skill's
        // area, creates a controller per fighter and drops those failing their pre-check. If any
        // pass, it charges the cost and starts or merges each one. It returns true once at least
        // one controller was applied.
        bool applied = false;

        if (_executer.IsExecutingASkill())
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("SKILLS_IN_USE_ERROR"), true);
            return applied;
        }

        int skillLevel = 0;
        if (_executer.HasData())
        {
            skillLevel = _executer.Data.GetSkillLevel(_skill.ID(), false);
        }

        // Calculate target area
        var skillArea = _skill.GetArea(skillLevel);
        // Despite its name, this holds the IsPlayer value of the side to affect: the executer's
        // own side for MYSELF and SOME_ALLY, the other side otherwise.
        bool targetIsEnemy = (_skill.skillTarget == SkillTarget.MYSELF || _skill.skillTarget == SkillTarget.SOME_ALLY) ? _executer.IsPlayer : !_executer.IsPlayer; // Self or ally
        AbstractFighter[] affectedTargets = null;
        // Area -1 affects every fighter of that side. Area 0 affects the executer (MYSELF or
        // FLOOR) or the target. Area 1 or more affects the target alone, unless
        // applySkillToAllTargetsInsideArea gathers everyone in range.
        if (skillArea == -1)
        {
            affectedTargets = CombatManager.Instance.GetFighters(targetIsEnemy, _executer);
        }
        else if (skillArea == 0)
        {
            if (_skill.skillTarget == SkillTarget.MYSELF || _skill.skillTarget == SkillTarget.FLOOR)
            {
                affectedTargets = new AbstractFighter[] { _executer };
            }
            else
            {
                affectedTargets = new AbstractFighter[] { _target };
            }
        }
        else if (skillArea >= 1)
        {
            if (!_skill.applySkillToAllTargetsInsideArea)
            {
                affectedTargets = new AbstractFighter[] { _target };
            }
            else
            {
                GFFGrid grid = CombatManager.Instance.Grid;
                // The area is rounded up, so an area of 2.3 searches a range of 3 hexes.
                int range = Mathf.CeilToInt(_skill.GetArea(skillLevel));
                AbstractFighter[] inRangeFighters = grid.InAttackRange(_executer, range, !targetIsEnemy, false);
                // When the affected side is the executer's own, the executer is placed first,
                // ahead of the in-range fighters.
                if (targetIsEnemy == _executer.IsPlayer)
                {
                    affectedTargets = new AbstractFighter[inRangeFighters.Length + 1];
                    affectedTargets[0] = _executer;
                    Array.Copy(inRangeFighters, 0, affectedTargets, 1, inRangeFighters.Length);
                }
                else
                {
                    affectedTargets = inRangeFighters;
                }
            }
        }


        // Applying Action
        List<ActionController> cntrls = new List<ActionController>();

        // firstQuickAction keeps the first fighter's pre-check result. occlusions ends true only
        // when no controller passed and each error equalled the first one. With targets A and B
        // both failing with the same key it stays true; if A passes it becomes false.
        string firstQuickAction = null;
        bool occlusions = true;

        {
            int i = 0;

            while (i < affectedTargets.Length)
            {
                AbstractFighter afectedFighter = affectedTargets[i];

                var cntrl = CreateNewActionController<ActionController>(_executer, afectedFighter, _skill, skillLevel, _position);

                {
                    string error = cntrl.DoErrorsCheckBeforeApply();

                    if (i == 0)
                    {
                        firstQuickAction = error;
                    }
                    if (!string.IsNullOrEmpty(error))
                    {
                        occlusions &= firstQuickAction == error;
                        // A failing controller is cancelled and not kept, so it is neither charged
                        // nor started.
                        cntrl.CancelAction();
                    }
                    else
                    {
                        occlusions = false;
                        cntrls.Add(cntrl);
                    }
                }

                // Post
                {
                    i++;
                }
            }
        }

        // The cost is computed before uses is incremented, so each use is priced by the count of
        // earlier uses. It is charged to the player or enemy skill point manager by the executer's
        // side.
        if (!occlusions)
        {
            _executer.Fx.OnSkill();

            int lastCost = this.GetSkillFinalCost(_executer, _skill);
            this.IncreaseSkillUsesAndLastCost(_executer, _skill, lastCost);
            {
                if (_executer.IsPlayer)
                {
                    CombatManager.Instance.skillPointsManagerPlayer.SubstractSkillPoints(lastCost);
                }
                else
                {
                    CombatManager.Instance.skillPointsManagerEnemy.SubstractSkillPoints(lastCost);
                }
            }

            int j = 0;

            while (j < cntrls.Count)
            {
                // Pre
                var duplicateId = GetActionId(_executer, cntrls[j].Target, _skill);
                bool duplicateExist = GetActiveSkillIfExist(cntrls[j].Executer, cntrls[j].Target, _skill) != null;
                if (!duplicateExist)
                {
                    activeSkillsDuplicateList.Add(duplicateId, cntrls[j]);
                    cntrls[j].OnActionFinishes += (_skillConctroller) => activeSkillsDuplicateList.Remove(duplicateId);
                }

                // When merging, the new controller's data goes into the running one, the new
                // GameObject is destroyed, and the old controller takes its slot, so the start
                // logic and events below use it. A duplicate that cannot merge runs alongside the
                // old one and is not stored.
                bool merge = duplicateExist && _skill.canBeMerged;
                if (merge)
                {
                    var prevController = activeSkillsDuplicateList[duplicateId];
                    prevController.MergeWith(cntrls[j]);

                    Destroy(cntrls[j].gameObject);

                    cntrls[j] = prevController;
                }
                else
                {
                    // Only non-merged controllers register the skill's modifiers and unregister
                    // them on finish, so a merge does not stack modifiers twice.
                    var affectedTarget = cntrls[j].Target;
                    RegisterOrUnregisterSkillStats(_skill, _executer, affectedTarget, true, false);
                    var skillIndex = _executer.GetActiveSkillIndex(_skill);
                    cntrls[j].animationSelectionIndex = skillIndex;

                    if (OnActiveSkillActionCreated != null)
                        OnActiveSkillActionCreated(cntrls[j]);

                    // Add callback for deleting all applied skills status when skill finishes
                    cntrls[j].OnActionFinishes += (_skillConctroller) => RegisterOrUnregisterSkillStats(_skill, _executer, affectedTarget, false, false);
                }

                {
                    // Only the first controller may interrupt the executer through
                    // InterruptAndExecuteSkill. A first controller that does not interrupt starts
                    // at once unless it was merged. Every later controller starts at once. With
                    // three targets and _auto true: controller 0 interrupts, and 1 and 2 start
                    // immediately.
                    bool interrupt = _auto || _skill.interrupt;
                    bool interruptExecution = false;
                    bool actionImmediatelyStarted = merge;
                    if (!interrupt)
                    {
                        interrupt = cntrls[j].ShouldInterrupt();
                    }
                    if (interrupt && j == 0)
                    {
                        interruptExecution = cntrls[j].Executer.InterruptAndExecuteSkill(_skill, cntrls[j], merge);
                    }
                    else
                    {
                        if (!_skill.interrupt && !merge && j == 0)
                        {
                            cntrls[j].StartExecutingAction();
                            actionImmediatelyStarted = true;
                        }
                        else if (j >= 1)
                        {
                            cntrls[j].StartExecutingAction();
                            actionImmediatelyStarted = true;
                        }
                    }

                    string targetName = null;
                    if (OnSkillApplied != null)
                    {
                        // Raised once per controller, so a multi-target skill notifies listeners
                        // once for each affected fighter.
                        OnSkillApplied(_skill, cntrls[j], merge, interruptExecution, actionImmediatelyStarted);
                    }
                    applied = true;

                    // Add stat
                    CombatManager.Instance.Stats.IncreaseSkillUses(_skill);

                    CombatManager.Instance.ReplayManager.IncrementTickCount(targetName);
                }

                j++;
            }
        }
        else if (_auto)
        {
            return applied;
        }
        else
        {
            ErrorMessageManager.Instance.ShowError(firstQuickAction, true);
        }

        return applied;
    }

    /// <summary>
    /// Reads the passive-skill level (second argument true) from the fighter's data, or uses 0
    /// without data, then delegates.
    /// </summary>
    public void ApplyPassiveSkill(PassiveSkillSO _skill, AbstractFighter _executer, AbstractFighter _optionalTarget = null, bool _positive = true, bool _refreshed = false)
    {
        int skillLevel;

        if (!_executer.HasData())
        {
            skillLevel = 0;
        }
        else
        {
            skillLevel = _executer.Data.GetSkillLevel(_skill.ID(), true);
        }

        ApplyPassiveSkill(_skill, _executer, skillLevel, _optionalTarget, _positive, _refreshed);
    }

    /// <summary>
    /// Dead executers do nothing. A null optional target becomes the executer. Unlike active
    /// skills, areas 0 and 1 both mean a single target, and only an area above 1 gathers fighters
    /// in range, rounded up.
    /// </summary>
    public void ApplyPassiveSkill(PassiveSkillSO _skill, AbstractFighter _executer, int skillLevel,AbstractFighter _optionalTarget = null, bool _positive = true, bool _refreshed = false)
    {
        if (_executer.IsDead())
        {
            return;
        }

        _optionalTarget = _optionalTarget != null ? _optionalTarget : _executer;

        AbstractFighter[] targets = null;

        {
            float area = _skill.GetArea(skillLevel);
            bool targetIsEnemy = (_skill.skillTarget == SkillTarget.MYSELF || _skill.skillTarget == SkillTarget.SOME_ALLY) ? _executer.IsPlayer : !_executer.IsPlayer; // Self or ally
            if (area == -1)
            {
                targets = CombatManager.Instance.GetFighters(targetIsEnemy, _executer);
            }
            else if (area == 0 || area == 1)
            {
                if (_skill.skillTarget == SkillTarget.MYSELF)
                {
                    targets = new AbstractFighter[] { _executer };
                }
                else
                {
                    targets = new AbstractFighter[] { _optionalTarget };
                }
            }
            else if (area > 1)
            {
                GFFGrid grid = CombatManager.Instance.Grid;
                int range = Mathf.CeilToInt(_skill.GetArea(skillLevel));
                targets = grid.InAttackRange(_executer, range, !targetIsEnemy);
            }
        }

        // Each controller is placed at the executer's position and flagged passive.
        // CanApplyActionForCombat decides whether it takes part.
        List<PassiveActionController> controllers = new List<PassiveActionController>(10);
        foreach (var target in targets)
        {
            var cntrl = CreateNewActionController<PassiveActionController>(_executer, target, _skill, skillLevel, _executer.MyTransform.position, true);
            cntrl.PassiveSkillSO = _skill;
            bool applyActionForCombat = cntrl.CanApplyActionForCombat(target);

            // Pre-Apply skill effects
            if (_skill.avoidDuplicates)
            {
                bool skillNotAlreadyApplied = !IsPassiveSkillAlreadyApplied(_executer, target, _skill, out string duplicateId);
                if (skillNotAlreadyApplied)
                {
                    if (applyActionForCombat)
                    {
                        passiveSkillsDuplicateList.Add(duplicateId, cntrl);
                        cntrl.OnActionFinishes += (_skillConctroller) => passiveSkillsDuplicateList.Remove(duplicateId);
                    }
                }
                else
                {
                    applyActionForCombat = false;
                }
            }

            if (applyActionForCombat)
            {
                controllers.Add(cntrl);
            }
            else
            {
                // Rejected controllers are destroyed at once, so only accepted ones survive this
                // loop.
                Destroy(cntrl.gameObject);
            }
        }

        // Raised once, and only if something was accepted, but it receives every candidate target,
        // including rejected ones.
        if (controllers.Count > 0 && OnPassiveSkillEvaluated != null)
        {
            OnPassiveSkillEvaluated(_skill, _executer, targets);
        }

        // For each accepted controller: notify with its readable effect, register modifiers, mark
        // refreshed if asked, then start it with a callback that unregisters the same modifiers
        // when it finishes.
        foreach (var cntrl in controllers)
        {
            var target = cntrl.Target;

            if (OnPassiveSkillApplied != null)
            {
                string effectResources = cntrl.GetReadableEffect(_positive);
                OnPassiveSkillApplied(_skill, cntrl, _executer, target, _positive, effectResources);
            }

            RegisterOrUnregisterSkillStats(_skill, _executer, target, true, true);

            if (_refreshed)
            {
                cntrl.SetAsRefreshed();
            }

            cntrl.StartExecutingAction(() => {
                RegisterOrUnregisterSkillStats(_skill, _executer, target, false, true);
            });
        }
    }

    /// <summary>
    /// Stat modifiers go on the target and damage conditions on the executer. The level is read at
    /// call time, so register and unregister touch the same entries only if the level has not
    /// changed in between.
    /// </summary>
    private void RegisterOrUnregisterSkillStats(SkillScriptableObject _skill, AbstractFighter _executer, AbstractFighter _target, bool _register, bool _passive)
    {
        int level;

        if (!_executer.HasData())
        {
            level = 0;
        }
        else
        {
            level = _executer.Data.GetSkillLevel(_skill.ID(), _passive);
        }

        SkillScriptableObject.SkillLevel skillLevel = _skill[level];

        foreach (FighterStatModifierSO.SerializableFighterStatModifier stat in skillLevel.statsModifiers)
        {
            // A null target skips stat modifiers, but the damage conditions below still go on the
            // executer.
            if (stat == null || _target == null) continue;
            if (_register)
            {
                _target.MyStats.RegisterStatModifier(stat, 0);
            }
            else
            {
                _target.MyStats.UnregisterStatModifier(stat, 0);
            }
        }



        DamageCondition.DamageConditionSerializable[] arrayModifier = skillLevel.damageModifiers;
        for (int i = 0; i < arrayModifier.Length; i++)
        {
            DamageCondition.DamageConditionSerializable modifier = arrayModifier[i];

            if (modifier == null) continue;

            if (_register)
            {
                _executer.RegisterDamageCondition(modifier);

            }
            else
            {
                _executer.UnregisterDamageConditions(modifier);
            }
        }
    }

    /// <summary>
    /// Gets the available targets for a certain skill, executer and target kind.
    /// </summary>
    /// <returns></returns>
    /// <param name="skill"></param>
    /// <param name="_executer"></param>
    /// <param name="_skillTarget"></param>
    private AbstractFighter[] GetAvailableTargets(SkillScriptableObject skill, AbstractFighter _executer, SkillTarget _skillTarget)
    {
        // Builds the fighters a skill may point at, filtered by AddFighterIfAvailable. The side
        // and range rules depend on the target kind. NONE falls through to an empty array.
        List<AbstractFighter> availableCandidates = new List<AbstractFighter>();
        bool targetIsEnemy = false;

        switch (_skillTarget)
        {
            case SkillTarget.ENEMY:
            case SkillTarget.SOME_ALLY:
                // ENEMY gives the other side of the executer and SOME_ALLY gives the executer's
                // side, in the same IsPlayer form as ApplyActiveSkill.
                targetIsEnemy = _skillTarget != SkillTarget.SOME_ALLY ? !_executer.IsPlayer : _executer.IsPlayer; // Self or ally
                int skillLevel = 0;
                if (_executer.HasData())
                {
                    skillLevel = _executer.Data.GetSkillLevel(skill.ID(), false);
                }

                // The area is rounded to the nearest integer here, so 2.4 gives 2, while
                // ApplyActiveSkill rounds the same area up to 3.
                int range = Mathf.RoundToInt(skill.GetArea(skillLevel));
                AbstractFighter[] inRange = CombatManager.Instance.GetFighters(targetIsEnemy, null);
                for (int i = 0; i < inRange.Length; i++)
                {
                    var fighter = inRange[i];
                    bool isInRange = false;
                    // Ranges -1 and 0 accept every fighter of the side. Other ranges use the
                    // grid's CheapInAttackRange test.
                    if (range != -1 && range != 0)
                    {
                        isInRange = CombatManager.Instance.Grid.CheapInAttackRange(_executer, fighter, range, targetIsEnemy);
                    }
                    else
                    {
                        isInRange = true;
                    }

                    if (isInRange)
                    {
                        AddFighterIfAvailable(fighter, ref availableCandidates, skill.canTargetGrounded);
                    }
                }
                break;
            // A non-player executer gets no candidates for MYSELF skills; a player executer gets
            // only itself.
            case SkillTarget.MYSELF:
                if (!_executer.IsPlayer)
                {
                    return availableCandidates.ToArray();
                }
                else
                {
                    AddFighterIfAvailable(_executer, ref availableCandidates);
                }
                break;
            // Floor skills list the player side's available fighters as secondary candidates.
            case SkillTarget.FLOOR:
                // Search in player fighters
                foreach (AbstractFighter gf in CombatManager.Instance.GetFighters(true))
                {
                    AddFighterIfAvailable(gf, ref availableCandidates);
                }
                break;
        }
        return availableCandidates.ToArray();
    }

    /// <summary>
    /// Adds the fighter unless it is grounded (ignored when canTargetGrounded is set) or has a
    /// memorable death set as executer or receiver.
    /// </summary>
    private void AddFighterIfAvailable(AbstractFighter _fighter, ref List<AbstractFighter> _availableFighters, bool canTargetGrounded = false)
    {
        bool isGrounded = _fighter.IsGrounded();
        bool hasDeathReceiver = _fighter.MemorableDeathExecuter != AbstractFighter.MEMORABLE_DEATHS.None
            || _fighter.MemorableDeathReceiver != AbstractFighter.MEMORABLE_DEATHS.None;

        if (canTargetGrounded)
        {
            isGrounded = false;
        }


        if (!isGrounded && !hasDeathReceiver)
        {
            _availableFighters.Add(_fighter);
        }
    }

    /// <summary>
    /// Creates a new skill action controller for a skill.
    /// </summary>
    /// <returns>The new action controller.</returns>
    /// <param name="_executer">Executer.</param>
    /// <param name="_target">Target.</param>
    /// <param name="_skill">Skill.</param>
    /// <param name="_positon">Position of the action controller.</param>
    public T CreateNewActionController<T>(AbstractFighter _executer, AbstractFighter _target, SkillScriptableObject _skill, int skillLevel, Vector3 _positon = new Vector3(),bool _passive=false)
        where T : ActionController
    {
        // The position snaps to the centre of its hex. The context table stores the skill under
        // "Skill", which GetAllActiveSkills and GetAllPassiveSkills read back.
        _positon=HexCoord.AtPosition(_positon).Position3D();

        ActionController.SerializableAction action = _skill.GetAcion(skillLevel);
        var cntrl = ActionController.CreateNewActionController<T>(action, skillLevel, _executer, _target, _positon, new Hashtable()
        { { "Skill",_skill} });

        return cntrl;
    }

    /// <summary>
    /// Gets the skill hit. Raycast stuff.
    /// </summary>
    /// <returns>The skill hit.</returns>
    /// <param name="_hitExecuter"></param>
    public RaycastHit GetSkillHit(SkillTarget _skillTarget, bool _hitExecuter = false)
    {
        // The ray comes from the first touch if any, else from the mouse, through the render
        // camera. A 0.25 radius sphere cast reaches 99 units. On a miss the result is a default
        // hit with a null transform, which callers check.
        Ray ray;
        if (Input.touches.Length > 0)
        {
            Touch touch = Input.GetTouch(0);
            ray = ScreenResolutionChanger.RtCamera.ScreenPointToRay(touch.position);
        }
        else
        {
            ray = ScreenResolutionChanger.RtCamera.ScreenPointToRay(Input.mousePosition);
        }

        // Starting at 0 means a target kind the switch does not list (such as NONE) casts against
        // no layers.
        LayerMask layerMask = 0;
        switch(_skillTarget)
        {
            case SkillTarget.MYSELF:
                layerMask = playerGladiatorsMask;
                break;
            case SkillTarget.SOME_ALLY:
                layerMask = playerGladiatorsMask;
                break;
            case SkillTarget.ENEMY:
                layerMask = _hitExecuter ? playerGladiatorsMask : enemyGladiatorsMask;
                break;
            case SkillTarget.FLOOR:
                layerMask = floorMask;
                break;
        }

        RaycastHit point = new RaycastHit();

        Physics.SphereCast(ray, 0.25f, out point, 99f, (int)layerMask);

        return point;
    }

    /// <summary>
    /// Returns the first registry whose skill is the same asset reference, or null when the fighter
    /// id has no list.
    /// </summary>
    private SkillRegistry GetSkillRegistry(AbstractFighter _who, ActiveSkillSO _skill)
    {
        SkillRegistry skillRegistry = null;

        string fighterId = _who.GetFighterId();
        if (!playerSkills.ContainsKey(fighterId))
        {
            return skillRegistry;
        }

        foreach (var skillRegistryLocal in playerSkills[fighterId])
        {
            if (skillRegistryLocal.skill == _skill)
            {
                skillRegistry = skillRegistryLocal;
                break;
            }
        }

        return skillRegistry;
    }

    /// <summary>
    /// Gets the skill uses on a match.
    /// </summary>
    /// <returns>The skill uses.</returns>
    /// <param name="_who">Who.</param>
    /// <param name="_skill">Skill.</param>
    public int GetSkillUses(AbstractFighter _who, ActiveSkillSO _skill)
    {
        // -1 means the fighter has no registry for this skill, as distinct from 0 uses.
        int skillUses = -1;

        var registry = GetSkillRegistry(_who, _skill);

        if (registry != null)
        {
            skillUses = registry.uses;
        }

        return skillUses;
    }

    /// <summary>
    /// Does nothing for unregistered fighters or skills, so their cost never grows.
    /// </summary>
    private void IncreaseSkillUsesAndLastCost(AbstractFighter _who, ActiveSkillSO _skill, int _lastCost)
    {
        var registry = GetSkillRegistry(_who, _skill);

        if (registry != null)
        {
            registry.uses += 1;
            registry.lastCost = _lastCost;
        }
    }

    /// <summary>
    /// Calculates the skill cost.
    /// </summary>
    /// <returns>The skill cost.</returns>
    /// <param name="_who">Executer.</param>
    /// <param name="_skill">Skill.</param>
    public int GetSkillFinalCost(AbstractFighter _who, ActiveSkillSO _skill)
    {
        // Base cost comes from the skill level; unregistered skills pay it every time. After n
        // uses: base + floor(base × curve(n) × n). For example, base 4, 2 uses and a curve value
        // of 0.5 give 4 + floor(4) = 8.
        int skillLevel = 0;
        if (_who.HasData())
        {
            skillLevel = _who.Data.GetSkillLevel(_skill.ID(), false);
        }
        SkillRegistry registry = GetSkillRegistry(_who, _skill);

        if (registry == null)
        {
            return _skill.GetSkillPoints(skillLevel);
        }


        // Already used
        int uses = registry.uses;

        int finalCost = 0;
        if (uses == 0)
        {
            finalCost = _skill.GetSkillPoints(skillLevel);
        }
        else
        {
            // Formula to calculate final cost is final cost =
            // initial cost + ((initial cost * cost modifier by uses) * uses)
            int defaultCost = _skill.GetSkillPoints(skillLevel);
            finalCost = defaultCost + Mathf.FloorToInt(defaultCost * skillCostModifierByUses.Evaluate(uses) * uses);
        }

        return finalCost;
    }

    /// <summary>
    /// Determines whether a passive skill is already applied the specified _executer _target and _skill.
    /// </summary>
    /// <returns><c>true</c> if this instance is passive skill already applied the specified _executer _target _skill; otherwise, <c>false</c>.</returns>
    /// <param name="_executer">Executer.</param>
    /// <param name="_target">Target.</param>
    /// <param name="_skill">Skill.</param>
    private bool IsPassiveSkillAlreadyApplied(AbstractFighter _executer, AbstractFighter _target, PassiveSkillSO _skill, out string _actionId)
    {

        // The id is always set, even when this returns false, so the caller can record it.
        _actionId = GetActionId(_executer, _target, _skill);

        return _skill.avoidDuplicates && passiveSkillsDuplicateList.ContainsKey(_actionId);
    }

    /// <summary>
    /// Joins executer, target and skill ids without a separator. Fighters without data use their
    /// GameObject name. A null target uses the executer's name, so a self-cast and a null-target
    /// cast share one id.
    /// </summary>
    private string GetActionId(AbstractFighter _executer, AbstractFighter _target, SkillScriptableObject _skill)
    {
        string executerName = _executer.HasData() ? _executer.Data.id : _executer.name;
        string targetName = _target != null ? (!_target.HasData() ? _target.name : _target.Data.id) : executerName;
        string skillId = _skill.ID();
        string id = string.Format("{0}{1}{2}", executerName, targetName, skillId);

        return id;
    }

    /// <summary>
    /// A stored controller whose object was destroyed compares equal to null under Unity's rules.
    /// Its stale entry is removed and null is returned.
    /// </summary>
    public ActionController GetActiveSkillIfExist(AbstractFighter _executer, AbstractFighter _target, SkillScriptableObject _skill)
    {
        ActionController controller;
        string id = GetActionId(_executer, _target, _skill);
        if (activeSkillsDuplicateList.ContainsKey(id))
        {
            controller = activeSkillsDuplicateList[id];
            if (controller == null)
            {
                activeSkillsDuplicateList.Remove(id);
                controller = null;
            }
        }
        else
        {
            controller = null;
        }

        return controller;
    }

    #region Control
    /// <summary>
    /// Scans only the first-registered controllers in the active map. Skills are compared by ID
    /// through the context entry set in CreateNewActionController.
    /// </summary>
    public List<ActionController> GetAllActiveSkills(AbstractFighter _target, SkillScriptableObject _skill)
    {
        var actionControllers = new List<ActionController>();

        foreach (var actionController in activeSkillsDuplicateList)
        {
            var ac = actionController.Value;
            if (ac.Target == _target)
            {
                var skill = ac.GetContextEntry<ActiveSkillSO>("Skill");
                if (skill != null && skill.ID() == _skill.ID())
                {
                    actionControllers.Add(ac);
                }
            }
        }

        return actionControllers;
    }

    /// <summary>
    /// Same scan over the passive map, which holds only avoidDuplicates skills, reading the context
    /// skill as PassiveSkillSO.
    /// </summary>
    public List<ActionController> GetAllPassiveSkills(AbstractFighter _target, SkillScriptableObject _skill)
    {
        var actionControllers = new List<ActionController>();

        foreach (var actionController in passiveSkillsDuplicateList)
        {
            var ac = actionController.Value;
            if (ac.Target == _target)
            {
                var skill = ac.GetContextEntry<PassiveSkillSO>("Skill");
                if (skill != null && skill.ID() == _skill.ID())
                {
                    actionControllers.Add(ac);
                }
            }
        }

        return actionControllers;
    }
    #endregion

    /// <summary>
    /// The only writer of the drag-loop flag that Update checks each frame.
    /// </summary>
    private void ToggleSkillsClickAndDrag(bool _toggle)
    {
        skillClickDragUpdate = _toggle;
    }
    #endregion
}
