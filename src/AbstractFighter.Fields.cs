/*
 * Holds the fields that the fighter's other partial pieces read and write: cached components,
 * combat data, per-type condition lists, position-snapping values, animator parameter names and
 * one object per fighter state. The damage path scales hits by currentDamageMultiplier, and the
 * step logic reads startStepDelayVolatil and skipMyTurnVolatil once and then resets them. The
 * nested partial classes add only fields here, and several, such as the end-of-combat states, read
 * them when they are entered.
 */
using System;
using System.Collections.Generic;
using Settworks.Hexagons;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The fighter's fields and its states' fields, which the other pieces read and write.
/// </summary>
public abstract partial class AbstractFighter
{
    // Values are the animator's selector integers.
    public enum IDLE_ANIMATIONS
    {
        Idle_Normal,
        Blind,
        Stunned,
        /// <summary>
        /// When GetIdleAnimation returns Ground, or a stand-up is in progress, the step start sets
        /// Idle_Normal first and then goes through groundedState.StandUpAndGoToIdle.
        /// </summary>
        Ground
    }

    public enum DEATH_INDEXS
    {
        GROUND
    }

    #region Components
    private Transform myTransform;
    private LifeModule m_lifeModule;
    private Animator m_myAnimator;
    private FighterRotationMovement m_fighterMovementRotation;
    private NewFighterAI m_myAI;
    private FSM m_fsm;
    private FighterStats m_myStats;
    private AbstractFighterFXAndSound m_fx;
    private AnimationNotifier m_animNotifier;
    private FighterEquipment m_fighterEquipment;
    private FighterIK m_ik;
    private EventTrigger myEventTrigger;
    private Transform headTransform;
    [SerializeField] private Transform pelvis;
    #endregion

    #region Data
    [SerializeField] private FighterData fighterData;
    [SerializeField] private bool m_isBanner;
    private AbstractFighter selectedEnemy;
    private CombatStatistics m_combatStatistics;
    private bool m_didSomethingLastTurnStep;
    private int m_addedIndex;
    private bool m_targetOfSkillLock;
    private int m_kills;
    private int m_initialPower;
    private int m_dodgeTrap;
    private bool m_avoidTraps;
    private MEMORABLE_DEATHS _memorableDeathExecuter;
    /// <summary>
    /// Any value other than None suppresses the normal hit animation in ApplyDamage, so a pending
    /// memorable death sequence is not overridden.
    /// </summary>
    private MEMORABLE_DEATHS m_memorableDeathReceiver;
    public CombatManager.AUTO_MODE autoMode { get; private set; }

    public readonly List<ActiveSkillSO> activeSkills = new List<ActiveSkillSO>();
    public readonly List<PassiveSkillSO> passiveSkills = new List<PassiveSkillSO>();
    private readonly Dictionary<StatType, int> consumableStatPoints = new Dictionary<StatType, int>();
    private readonly Dictionary<FighterTypes, float> defenseMultipliersByType = new Dictionary<FighterTypes, float>();
    /// <summary>
    /// Keyed by damage type with a list per type, so several conditions of the same type can be
    /// registered at once.
    /// </summary>
    private readonly Dictionary<DamageTypes, List<DamageCondition.DamageConditionSerializable>> damageModifiers = new Dictionary<DamageTypes, List<DamageCondition.DamageConditionSerializable>>();
    private readonly Dictionary<DamageTypes, List<ConditionController>> conditionControllers = new Dictionary<DamageTypes, List<ConditionController>>();
    /// <summary>
    /// InterruptStep interrupts only the fighters here that are alive and still moving, then clears
    /// the whole list.
    /// </summary>
    public List<AbstractFighter> otherFightersDoingActions = new List<AbstractFighter>();
    /// <summary>
    /// Starts at 1 so hits are unscaled; ModifyDamageMultiplier adds each multiplier's offset from
    /// 1 and rounds to one decimal, and ApplyDamage multiplies every non-condition hit by it.
    /// </summary>
    private float currentDamageMultiplier = 1f;
    /// <summary>
    /// Seconds of scaled time that DelayedStartStep waits before selecting a target; it is set back
    /// to 0 after each use, so it affects only one step.
    /// </summary>
    private float startStepDelayVolatil;
    /// <summary>
    /// A one-shot flag: DoStartStepActions clears it and ends the step without refilling movement
    /// or attack points.
    /// </summary>
    private bool skipMyTurnVolatil;
    public bool resetAttackerAttackPointsWhenBlock;

    // Counters of the damage conditions active on the fighter.
    private int damageConditionStunCount;
    private int damageConditionBleedCount;
    private int damageConditionBlindCount;
    private int damageConditionCrippleCount;
    private int damageConditionArmorBreakCount;
    private int damageConditionPoisonCount;
    #endregion

    #region Position
    /// <summary>
    /// Refreshed to the transform's position when a fresh step starts and again after the start
    /// delay.
    /// </summary>
    public Vector3 desiredFixedPosition;
    public bool snapToDesiredFixedPosition;
    private float snapCurveEvaluationtime;
    private bool m_applyRootMotion;
    private bool m_applyRootMotionRotation;
    public CurveScriptableObject pushCurve;
    public CurveScriptableObject pushWithDodgeCurve;
    #endregion

    #region Animator
    /// <summary>
    /// ApplyDamage sets this integer to a HIT_ANIMATIONS value before firing the hit trigger, so
    /// the animator sees the selection when the trigger fires.
    /// </summary>
    public string animationSelectorParameter = "animationSelector";
    public string animationSelectionIdleParamater = "animationSelectionIdle";
    public string animationSelectorDeathParameter = "animationSelectorDeath";
    public string animationMemorableDeathParameter = "memorableDeath";
    public string hitAnimatorParameter = "hit";
    #endregion

    // Registered when a result table reaches its top result.
    public DamageCondition.DamageConditionSerializable damageModifierOnCritic;

    #region Debug
    public int[] debugSucceses;
    public DamageCondition.DamageConditionSerializable[] debugDamageConditions = new DamageCondition.DamageConditionSerializable[0];
    public int debugInitiative;
    #endregion

    #region States
    /// <summary>
    /// Each state is created once per fighter and compared by reference, as in
    /// Fsm.GetCurrentState() == idleState, so replacing one of these objects breaks those checks.
    /// </summary>
    public IntroState introState = new IntroState();
    public IdleState idleState = new IdleState();
    public FightingState fightingState = new FightingState();
    public MovingState movingState = new MovingState();
    public DeathState deathState = new DeathState();
    /// <summary>
    /// Its Enter unboxes "win", "position" and "rotation" from the parameters without checks, so
    /// each must be present with the right type.
    /// </summary>
    public SowingResultsState showingResultsState = new SowingResultsState();
    public StunnedState stunnedState = new StunnedState();
    public SelectingTarget selectingTarget = new SelectingTarget();
    public EndStepState endStepState = new EndStepState();
    public PushedState pushedState = new PushedState();
    public FleeState fleeState = new FleeState();
    public ExecuteManualAction executeManualAction = new ExecuteManualAction();
    public GroundedState groundedState = new GroundedState();
    public DissapearingState dissapearingState = new DissapearingState();
    public SurrenderState surrenderState = new SurrenderState();
    #endregion

    public partial class CombatStatistics
    {
        public int attacksDone;
        /// <summary>
        /// Counted only for hits that have an attacker, land on a fighter that is not invulnerable
        /// and carry nonzero damage.
        /// </summary>
        public int attacksFromFightersReceived;
    }

    public partial class AttackResult
    {
        public AttackTypes attackType;
        public AbstractFighter attacker;
        public AbstractFighter target;
        /// <summary>
        /// CheckAttackResultTable clamps negatives to 0 and derives the damage modifier as
        /// successes minus 5, at least 1; for example 7 successes give 2.
        /// </summary>
        public int successes;
        public float damage;
        public float damageModifier;
        /// <summary>
        /// Positive values push and negative values pull, which picks the Pushed or Pulled hit
        /// animation; the value is scaled by the target's push multiplier, floored, and zeroed on a
        /// block or on a grounded target.
        /// </summary>
        public int pushedCells;
        /// <summary>
        /// Scaled by the fighter's own movement multiplier and rounded, so a multiplier of 1.5
        /// turns 3 flee points into 5 (4.5 rounds to even 4 with RoundToInt, so 3 gives 4).
        /// </summary>
        public int fleePoints;
        public bool isCritic;
        public bool affectsGrounded;
        public int succesiveAttacksCounter;
        public HexCoord attackerHexpoint;
        public HexCoord targetHexPoint;
    }

    public partial class CommonFighterState
    {
        protected AbstractFighter myOwner;
        protected HexCoord selectedPoint;
        protected bool pointSelected;
        protected bool interrupted;

        protected CombatManager.AUTO_MODE autoMode { get { return myOwner.autoMode; } }
    }

    public partial class SelectingTarget
    {
        private bool m_manualPositionMode;
        private HexCoord m_manualPositionLocation;
        private const string SELECTED_POINT_PARAM = "SELECTED_POINT_PARAM";
    }

    public partial class EndStepState
    {
        private bool m_volatilLookAtNearestEnemy;
    }

    public partial class MovingState
    {
        public MovementActionController.SerializableMovementAction defaultMovementSkill;
        public ActionController.SerializableAction forcedMovementSkill;
        public ActionController.SerializableAction moveThroughSkill;
        public float securityTime = 10f;
        private float timeCounter;
        private bool forceMovement;
    }

    public partial class FightingState
    {
        private static readonly float MAX_TIME_WAITING;
        public ActionController.SerializableAction defaultHitAction;
        public ActionController.SerializableAction dodgeAction;
        public string blockAnimatorParameter = "block";
        public string openToCounter = "openToCounter";
        private ActionController attackAction;
        private ActionController counterAttackAction;
        private ActionController skillAttackActionController;
        private HexCoord selectedPointToAttack;
        private bool alreadyAttacking;
        private float securityTimer;
        private AbstractFighter[] enemiesInRange;
        private int attackCounter;
    }

    public partial class PushedState
    {
        private const string TARGET_CELL_PARAM = "TargetCell";
        private const float SNAP_OFFSET_WHEN_WALL_BORDER = 1f;
        private float pushAngle;
        private float pushedTime;
        private Vector3 originalTargetPosition;
        private Vector3 targetPosition;
        private bool m_usePushWithDodgeCurve;
        private GFFGridCell targetCell;
        private HexCoord currentPoint;
    }

    public partial class StunnedState
    {
        public GameObject stunnedParticles;
        private Transform stunParticlesTransform;
        private float currentStunTime;
    }

    public partial class ExecuteManualAction
    {
        private static readonly float MAX_TIME_WAITING_ANIMATION_STARTS;
        private static readonly float SECURITY_TIME_BEFORE_EXIT;
        public bool automaticSecurityExit = true;
        private readonly int skillsStatesTagHash = Animator.StringToHash("Skill");
        private float timeWaitingAnimationStarts;
        private SkillScriptableObject skill;
    }

    public partial class GroundedState
    {
        private static readonly string STAND_UP_TRIGGER_NAME;
        private static readonly string STAND_UP_STATE_NAME;
        public string hitTriggerName = "hit";
    }

    public partial class DeathState
    {
        private bool waitingToReachWall;
        private GFFGridCell wallCell;
    }

    public partial class SowingResultsState
    {
        private bool win;
        private Vector3 position;
        private Quaternion rotation;
        /// <summary>
        /// Empty by default; LoseAnimation indexes it with a seeded random range, so it must hold
        /// at least one state name before a loss is shown.
        /// </summary>
        public string[] loseAnimations = new string[0];
    }

    public partial class FleeState
    {
        private AttackResult attackResult;
    }

    public partial class DissapearingState
    {
        /// <summary>
        /// Enter unboxes this key as a bool; true switches the fighter off at once instead of
        /// sinking it first.
        /// </summary>
        private const string INMEDIATE_KEY = "inmediate";
        /// <summary>
        /// Set to 1.5 by the static constructor and used as the sinking speed in world units per
        /// second.
        /// </summary>
        private static readonly float DISSAPEAR_SPEED;
        private bool inmediate;
        private bool moving;
    }

    public partial class SurrenderState
    {
        /// <summary>
        /// Cross-faded into over 0.3 seconds when the surrender state is entered, after snapping is
        /// turned off.
        /// </summary>
        public string surrenderAnimationState = "Surrender";
    }
}
