/*
 * Drives a grid trap that switches its hex cell between its trap type and NORMAL on a turn-based
 * on/off cycle, or stays permanently armed when alwaysEnabled is set. Turn events advance the
 * cycle. Trigger colliders react to Player and Enemy tags: they deal damage at once for
 * always-armed traps, or block toggling while someone stands inside. A fighter killed on the
 * trap's cell freezes the cycle.
 */
using UnityEngine;
using Settworks.Hexagons;

public partial class TrapController : MonoBehaviour
{
	public bool useEndInBorderForPositioning;

	public float startDelay;
	public int timeOff;
	public int timeOn;
	public float turnStartDelay;

	[SerializeField, Tooltip("If true it will be enabled at scene init, if false will be always enabled")]
	protected bool alwaysEnabled = false;
	[SerializeField, Tooltip("If true it will be trigger the animation of the trap even if is not toggled")]
	protected bool forceAnimationTrigger = false;

	[SerializeField, Tooltip("true if our trap has range")]
	protected bool singleUseTrap = false;

	[SerializeField]
    public float damageModifier = 1;
    [SerializeField]
    public DamageCondition.DamageConditionSerializable damageCondition;

	[SerializeField]
	public GFFGridCell.CellTypes trapType;

	[SerializeField]
	protected AudioClip trapEnabledSound;
	[SerializeField]
	protected AudioClip trapDisableSound;
	[SerializeField, Tooltip("Optimization Toggle, if true, tries to superpose animations")]
	public bool canBeCombinedForOptimization = true;
	[SerializeField]
	GameObject particleOnEnable;


	public bool whantEnable;

	protected GFFGridCell cell;
	int turnCounter;
	[SerializeField]
	protected bool trapEnabled;
	[SerializeField]
	protected bool firstTime;
	[SerializeField]
	protected bool canBeEnabled = true;

	protected void Awake()
    {
		if (canBeCombinedForOptimization)
		{
			Animator anim = GetComponent<Animator>();
			if(anim != null)
			{
			}
		}
	}

	protected void Start()
	{
		cell = CombatManager.Instance.Grid.GetCell(transform);
		ConfigureMyHex(alwaysEnabled);
		trapEnabled = alwaysEnabled;
		turnStartDelay = startDelay;
		// Calling the handler here counts the scene start as the first turn for both the delay and
		// the cycle counter.
		HandleOnTurnStepPreStart(null);

    }

	private void OnEnable()
	{
		TurnsManager.OnTurnStepPreStarts += HandleOnTurnStepPreStart;
		AbstractFighter.OnKilled += HandleOnKilled;
	}

	private void OnDisable()
	{
		TurnsManager.OnTurnStepPreStarts -= HandleOnTurnStepPreStart;
		AbstractFighter.OnKilled -= HandleOnKilled;
	}

    private void HandleOnKilled(AbstractFighter _fighter)
    {
		GFFGridCell tempCell = CombatManager.Instance.Grid.GetCell(_fighter.transform);
		if (tempCell == cell)
		{
			StopAndHideTrap(false);
		}
    }

    private void HandleOnTurnStepPreStart(ITurnTarget _target)
	{
        turnCounter++;

        // Holds the first arming until the counter passes the start delay. With startDelay 2, the
        // first and second calls return here and the third arms the trap.
        if(firstTime && turnStartDelay - turnCounter >= 0)
        {
            return;
        }

        AbstractFighter playerFighter = cell.GetFighterIfAny(true);
        AbstractFighter AIFighter = cell.GetFighterIfAny(false);
        // Re-arming is postponed while any fighter stands on the cell, and the counter keeps
        // growing meanwhile.
        if (whantEnable)
        {
            if (playerFighter != null || AIFighter != null)
            {
                return;
            }
        }
        if (firstTime)
        {
            Toggle(true);
            firstTime = false;
            turnCounter = 0;
            whantEnable = false;
        }
		// After arming, the trap stays on until the counter exceeds timeOn, then stays off until
		// it exceeds timeOff. With timeOn 2 and timeOff 1, it switches off on the third turn and
		// back on the second turn after that. A timeOff of 0 or less leaves it armed.
		if (whantEnable && turnCounter > timeOff)
        {
            Toggle(true);
            turnCounter = 0;
            whantEnable = false;
        }
        else if (!whantEnable && turnCounter > timeOn && timeOff > 0)
        {
            turnCounter = 0;
            Toggle(false);
            whantEnable = true;
        }
    }


	public void Toggle(bool _option)
    {
		// Requests are dropped for always-armed traps and while a fighter is inside the trigger,
		// so no sound, animation or cell change happens then.
		if (alwaysEnabled)
		{
			return;
		}
		if (!canBeEnabled)
		{
			return;
		}
		if (_option)
		{
			ParticleSystemManager.Instance.Emit(particleOnEnable, transform.position, true);
			SoundManager.Instance.Play3DSound(trapEnabledSound, transform.position);
		}
		else
		{
			SoundManager.Instance.Play3DSound(trapDisableSound, transform.position);
		}

		GetComponent<Animator>().SetBool("Enabled", _option);
		trapEnabled = _option;
		// Keeps the grid cell's type in step with the armed state.
		ConfigureMyHex(_option);
	}

	public void FighterOnTrap(AbstractFighter _fighter)
	{
		if (trapEnabled && alwaysEnabled)
		{
			Toggle(true);
		}
	}

	public void StopAndHideTrap(bool _hide)
	{
		// This unsubscribes from OnTurnStepPreStarts, the event OnEnable subscribes to.
		TurnsManager.OnTurnStepPreStarts -= HandleOnTurnStepPreStart;
		// Without hiding, only the turn subscription is dropped, so the trap freezes in its
		// current state. Hiding also disables the collider and asks for an off toggle, which
		// Toggle may ignore.
		if (_hide)
		{
			GetComponent<Collider>().enabled = false;
			Toggle(false);
		}
	}

    public float GetDamage()
    {
        float damage = 0;
        // Damage is the health stat's minimum at the match's loot meta level, scaled by
        // damageModifier. A minValue of 100 with a modifier of 0.5 gives 50. The level must be a
        // valid index into levels.
        int levelDamage = CombatManager.Instance.MatchSnapshot.lootMetaLevel;

        damage = CombatManager.Instance.healthStat.levels[levelDamage].minValue * damageModifier;

        return damage;
    }

    protected virtual AbstractFighter GladiatorEnteredTrap()
	{

        AbstractFighter fighter = null;

        if (!fighter)
        {
            // A player-side fighter on the cell takes priority over an AI one.
            fighter = cell.GetFighterIfAny(true);
        }
        if (!fighter)
        {
            fighter = cell.GetFighterIfAny(false);
		}
		if (fighter)
		{
			// Fighters that avoid traps are returned without any effects or damage.
			if (fighter.AvoidTraps)
			{
				return fighter;
			}

			GetComponent<Animator>().SetTrigger("Toggle");
            ParticleSystemManager.Instance.Emit(particleOnEnable, transform.position, true);
            SoundManager.Instance.Play3DSound(trapEnabledSound, transform.position);

            fighter.ApplyTrapDamage( GetDamage(), damageCondition, false, AttackTypes.TRAP, cell.celltype);
        }
		else
		{
			return null;
		}

		return fighter;
    }

	private void ConfigureMyHex(bool _enabled) {
		if (_enabled)
		{
			cell.ConfigureCellAsType(trapType, this);
			
		}
        else
        {
			cell.ConfigureCellAsType(GFFGridCell.CellTypes.NORMAL, this);
		}
	}

    protected virtual void OnTriggerEnter(Collider _collider)
	{
        
        if (!_collider.CompareTag("Player") && !_collider.CompareTag("Enemy"))
        {
			return;
        }
		if (alwaysEnabled) 
		{
			GladiatorEnteredTrap();
		}
		else				
		{
			if (trapEnabled)
			{
				GetComponent<Animator>().SetTrigger("Hit");
            }
			// Blocks Toggle until the fighter leaves, so the trap cannot switch state while
			// occupied. OnTriggerExit lifts the block.
			canBeEnabled = false;
		}
	}

	private void OnTriggerExit (Collider _collider)
	{
        if (!_collider.CompareTag("Player") && !_collider.CompareTag("Enemy"))
        {
			return;
        }
		if (alwaysEnabled)
		{
			return;
		}
		canBeEnabled = true;
	}
}
