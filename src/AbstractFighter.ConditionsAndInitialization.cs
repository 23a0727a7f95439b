/*
 * Tracks the conditions and damage modifiers applied to a fighter, and sets the fighter up for
 * combat. Per-type lists of condition controllers sit beside per-type counters, and the counters
 * are what IsConditionActive reads for the six main condition types. Initialize runs ManualAwake
 * first to cache components and build the state machine. It then derives initiative, places the
 * fighter on the grid, loads skills and equipment modifiers, and ends in the idle state. Awake
 * only wires pointer events, so a fighter is not usable until Initialize or InitializeAsBanner has
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using Settworks.Hexagons;
using GameSparks.Api.Responses;

public abstract partial class AbstractFighter : MonoBehaviour, ITurnTarget
{

    #region ConditionsApliedManagement
    /// <summary>
    /// Removes a controller from its type's list and copies the remaining count into that type's
    /// counter. If no controller of that type is left and the animator is still in the blind or
    /// stunned idle state, the normal idle is forced. Listeners get the controller and the
    /// remaining count. Nothing happens when no list exists for the controller's type.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UnregisterConditionControllers(ConditionController _conditionController)
    {
        if (conditionControllers.ContainsKey(_conditionController.GetDamageType()))
        {
            conditionControllers[_conditionController.GetDamageType()].Remove(_conditionController);

            int newQuantity = conditionControllers[_conditionController.GetDamageType()].Count;

            SetDamageConditionCounters(_conditionController.GetDamageType(), newQuantity);

            AnimatorStateInfo stateInfo = MyAnimator.GetCurrentAnimatorStateInfo(0);

            // Only the state on animator layer 0 is checked, so a fighter blind or stunned in some
            // other state is left to its current animation.
            bool blindIdle = _conditionController.GetDamageType() == DamageTypes.BLIND && stateInfo.IsName("IdleBlind");
            bool stunIdle = _conditionController.GetDamageType() == DamageTypes.STUN && stateInfo.IsName("IdleStunned");

            if ((blindIdle || stunIdle) && newQuantity == 0)
            {
                MyAnimator.SetInteger("animationSelectionIdle", (int)GetIdleAnimation(true));
                MyAnimator.SetTrigger("forceIdle");

                // The forceIdle trigger alone is not relied on when the fighter is not grounded;
                // IdleNormal is played directly in that case.
                if (!IsGrounded())
                {
                    MyAnimator.Play("IdleNormal");
                }
            }

            if (OnConditionRemoved != null)
            {
                OnConditionRemoved(_conditionController, newQuantity);
            }
        }
    }

    /// <summary>
    /// Keeps the counters read by IsConditionActive in step with the controller lists. Types
    /// outside the six listed have no counter and are ignored here.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetDamageConditionCounters(DamageTypes _damageType, int _newQuantity)
    {
        switch (_damageType)
        {
            case DamageTypes.STUN:
                damageConditionStunCount = _newQuantity;
                break;
            case DamageTypes.BLEED:
                damageConditionBleedCount = _newQuantity;
                break;
            case DamageTypes.BLIND:
                damageConditionBlindCount = _newQuantity;
                break;
            case DamageTypes.CRIPPLE:
                damageConditionCrippleCount = _newQuantity;
                break;
            case DamageTypes.ARMOR_BREAK:
                damageConditionArmorBreakCount = _newQuantity;
                break;
            case DamageTypes.POISON:
                damageConditionPoisonCount = _newQuantity;
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Returns the first registered controller of the type, or null when the type has no list or
    /// the list is empty.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ConditionController GetActiveConditionController(DamageTypes _damageType)
    {
        ConditionController conditionFound = null;
        if ((conditionControllers.ContainsKey(_damageType) && conditionControllers[_damageType].Count > 0))
        {
            conditionFound = conditionControllers[_damageType][0];
        }
        return conditionFound;
    }
    #endregion
    #region Stats
    [MethodImpl(MethodImplOptions.NoInlining)]
	public float GetStatValue(StatType _type)
	{
		return MyStats.GetStat(_type).GetTotalValue();
	}
    #endregion
    #region Conditions
    /// <summary>
    /// Builds one merged modifier per damage type that has at least one entry. As a side effect,
    /// each list with several entries is collapsed into one merged entry.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DamageCondition.DamageConditionSerializable[] GetAllDamageModifiers()
    {
        List<DamageCondition.DamageConditionSerializable> allDamageCondition = new List<DamageCondition.DamageConditionSerializable>();

        foreach (KeyValuePair<DamageTypes, List<DamageCondition.DamageConditionSerializable>> _damageModifiers in damageModifiers)
        {
            if (_damageModifiers.Value.Count > 0)
            {
                allDamageCondition.Add(GetAccumulatedDamageModifier(_damageModifiers.Key));
            }
        }


        return allDamageCondition.ToArray();
    }

    /// <summary>
    /// With more than one entry, every entry is merged into a new object, the list is emptied, and
    /// the merged object is appended. Three entries for a type leave a list of one, so later calls
    /// take the single-entry branch and return that same object. With exactly one entry, the stored
    /// object itself is returned, not a copy. Callers here only pass types whose list is non-empty,
    /// which keeps the index 0 read valid.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private DamageCondition.DamageConditionSerializable GetAccumulatedDamageModifier(DamageTypes _damageType)
    {
        DamageCondition.DamageConditionSerializable accumulatedConditionModifier = new DamageCondition.DamageConditionSerializable();

        if (damageModifiers.ContainsKey(_damageType))
        {
            List<DamageCondition.DamageConditionSerializable> conditionsToVerify = damageModifiers[_damageType];
            if (conditionsToVerify.Count > 1)
            {
                for (int i = 0; i < conditionsToVerify.Count; i++)
                {
                    accumulatedConditionModifier.MergeWith(conditionsToVerify[i]);
                    // Removing at i and then decrementing i means index 0 is removed on every
                    // pass, until the list is empty.
                    conditionsToVerify.RemoveAt(i);
                    i--;
                }
                conditionsToVerify.Add(accumulatedConditionModifier);
            }
            else
            {
                accumulatedConditionModifier = conditionsToVerify[0];
            }
        }

        return accumulatedConditionModifier;
    }

    /// <summary>
    /// The six main condition types are answered from the counters kept by
    /// SetDamageConditionCounters. Any other type falls back to whether its controller list is
    /// non-empty, and false if it has no list.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsConditionActive(DamageTypes _damageType)
    {
        bool active = false;

        switch (_damageType)
        {
            case DamageTypes.POISON:
                active = damageConditionPoisonCount > 0;
                break;
            case DamageTypes.STUN:
                active = damageConditionStunCount > 0;
                break;
            case DamageTypes.BLEED:
                active = damageConditionBleedCount > 0;
                break;
            case DamageTypes.BLIND:
                active = damageConditionBlindCount > 0;
                break;
            case DamageTypes.CRIPPLE:
                active = damageConditionCrippleCount > 0;
                break;
            case DamageTypes.ARMOR_BREAK:
                active = damageConditionArmorBreakCount > 0;
                break;
            default:
                if (conditionControllers.ContainsKey(_damageType))
                {
                    active = conditionControllers[_damageType].Count > 0;
                }
                else
                {
                    active = false;
                }
                break;
        }

        return active;

    }

    /// <summary>
    /// True as soon as any type's controller list holds at least one controller. False when every
    /// list is empty or there are no lists.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsSomeConditionActive()
    {
        bool isSomeConditionActive = false;
        foreach (KeyValuePair<DamageTypes, List<ConditionController>> conditionController in conditionControllers)
        {
            isSomeConditionActive = false;
            if (conditionController.Value.Count > 0)
            {
                isSomeConditionActive = true;
                break;
            }
        }

        return isSomeConditionActive;
    }

    #endregion

    /// <summary>
    /// Multipliers for a fighter type compound by multiplication from a starting value of 1.
    /// Registering 0.5 and then 0.8 gives 0.4. Registering 0 pins the value at 0 for good.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RegisterDefenseMultiplierForType(FighterTypes _type, float _quantity)
    {
        if (!defenseMultipliersByType.ContainsKey(_type))
        {
            defenseMultipliersByType.Add(_type, 1.0f);
        }

       defenseMultipliersByType[_type] = defenseMultipliersByType[_type] * _quantity;
    }

    /// <summary>
    /// Types never registered return the neutral multiplier 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public float GetDefenseMultiplierByType(FighterTypes _type)
    {
        float multiplier = 1.0f;

        if (defenseMultipliersByType.ContainsKey(_type))
        {
            multiplier = defenseMultipliersByType[_type];
        }

        return multiplier;
    }
    #region Initialization
    /// <summary>
    /// ManualAwake must run first, because everything after it reads the cached stats, animator, AI
    /// and life module.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void Initialize(GFFGrid _grid, float _lifeProgress, bool _clampMaxHealth)
    {
        ManualAwake();

        MyGrid = _grid;

		// Player and enemy fighters are numbered by separate running counters, so AddedIndex is
		// the fighter's order of initialization within its own side.
		if (IsPlayer)
		{
			totalPlayerFightersInitialized++;
			AddedIndex = totalPlayerFightersInitialized;
		}
		else
		{
			totalEnemyFightersInitialized++;
			AddedIndex = totalEnemyFightersInitialized;
		}

        float attackBase = GetStatValue(StatType.ATTACK);
        float movement = GetStatValue(StatType.MOVEMENT_POINTS);

        // Initiative comes from movement times attack, minus a fifth of armor, floored, then
        // scaled by the class modifier of the base initiative stat. For example, movement 4,
        // attack 10 and armor 12 give floor(40 - 2.4) = 37. A class modifier of 1.5 then gives
        // 55.5, which replaces the initiative base value.
        float finalCombatSpeed = Mathf.FloorToInt(movement * attackBase - (GetStatValue(StatType.ARMOR) / 5f));

        FighterStats.StatEntry initiativeStat = MyStats.GetStat(StatType.INITIATIVE);
        finalCombatSpeed = finalCombatSpeed * MyStats.GetBaseStat(StatType.INITIATIVE).modiferByClass;
        initiativeStat.HackBaseValue(finalCombatSpeed);
        
        // Snapping first means desiredFixedPosition records the grid-aligned position rather than
        // the spawn position.
        MyGrid.Snap(MyTransform);
        desiredFixedPosition = MyTransform.position;

        MyAI.Initialize(MyGrid);

        float maxHealth = MyStats.GetStat(StatType.HEALTH).GetTotalValue();

        MyLifeModule.SetMaxLife(maxHealth);

        if (Data != null)
        {
			// The maximum life is clamped before the life progress is applied, so the progress is
			// taken against the clamped maximum.
			if(_clampMaxHealth)
				MyLifeModule.ClampMaxLife(Data.normalizedHealth);
			
			MyLifeModule.SetLifeProgress(_lifeProgress); 
            // Skills are loaded by their key; the integer value in each entry is not read here.
            // Skills that fail to load (null) are skipped.
            foreach (KeyValuePair<string, int> skillId in Data.passiveSkills)
            {
                SkillScriptableObject skillToAdd = global::FighterManager.Instance.LoadSkill(skillId.Key, true);
                if (skillToAdd != null)
                {
                    AddSkill(skillToAdd, true);
                }
            }

            foreach (KeyValuePair<string, int> skillId in Data.activeSkills)
            {
                SkillScriptableObject skillToAdd = global::FighterManager.Instance.LoadSkill(skillId.Key, false);
                if (skillToAdd != null)
                {
                    AddSkill(skillToAdd, false);
                }
            }
        }

        if (Equipment != null)
        {
            // Transfer any damage conditions from item to us.
            EquipableItem WeaponItem = Equipment.GetItem(SlotType.RightWeapon);
            // Modifiers on the right-hand item are transferred whatever its equipment type.
            if (WeaponItem != null && WeaponItem.itemPrefab != null && WeaponItem.itemPrefab.equipmentInfo != null)
            {
                foreach (DamageCondition.DamageConditionSerializable _damageCondition in WeaponItem.itemPrefab.equipmentInfo.damageModifiers)
                {
                    RegisterDamageCondition(_damageCondition);
                }
            }

            Weapon weapon = Equipment.GetWeapon();
            if (weapon != null)
            {
                weapon.Initialize(gameObject.GetComponent<AnimationNotifier>());
            }

            // Transfer any damage conditions from item to us.
            EquipableItem leftWeapon = Equipment.GetItem(SlotType.LeftWeapon);
            // Modifiers on the left-hand item are transferred only when it is a shield. Its Weapon
            // component, if any, is still initialized below whatever its type.
            if (leftWeapon != null && leftWeapon.itemPrefab != null && leftWeapon.itemPrefab.equipmentInfo != null && leftWeapon.itemPrefab.equipmentInfo.type == EquipableType.SHIELD)
            {
                foreach (DamageCondition.DamageConditionSerializable _damageCondition in leftWeapon.itemPrefab.equipmentInfo.damageModifiers)
                {
                    RegisterDamageCondition(_damageCondition);
                }
            }

            if (leftWeapon != null)
            {
                Weapon weaponLeft = leftWeapon.GetComponent<Weapon>();
                if (weaponLeft != null)
                {
                    weaponLeft.Initialize(gameObject.GetComponent<AnimationNotifier>());
                }
            }
        }

        FloorMarksAndShadows floorMarksAndShadows = GetComponent<FloorMarksAndShadows>();
        if (floorMarksAndShadows != null)
        {
            floorMarksAndShadows.Initialize();
        }

        LoadAndConfigureSkillsAnimations();

        // Power is read after skills and equipment modifiers have been applied.
        InitialPower = MyStats.GetPower(false);

        Fsm.ChangeState(idleState, null);

        // Subscribing to the combat manager's exit event requires CombatManager.Instance to exist
        // by the time Initialize runs.
        CombatManager.Instance.OnExit += OnExit;
    }

	/// <summary>
	/// A lighter setup for banners. Only components, the grid and maximum life are set; there is no
	/// initiative, AI, skills, equipment or idle state.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void InitializeAsBanner(GFFGrid grid)
	{
		ManualAwake();

		MyGrid = grid;

		float maxHealth = MyStats.GetStat(StatType.HEALTH).GetTotalValue();

		MyLifeModule.SetMaxLife(maxHealth);
	}
    
    /// <summary>
    /// Every fighter gets its own EventTrigger, whose pointer-down and pointer-up entries forward
    /// to this fighter's handlers. The cast to PointerEventData depends on the trigger being fed
    /// pointer events.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        myEventTrigger = gameObject.AddComponent<EventTrigger>();

        FighterMovementRotation = GetComponent<FighterRotationMovement>();

        EventTrigger.Entry entry = new EventTrigger.Entry();

        entry.eventID = EventTriggerType.PointerDown;

        entry.callback.AddListener(
            (data) => { OnPointerDownDelegate((PointerEventData)data); }
        );

        myEventTrigger.triggers.Add(entry);

        EventTrigger.Entry entryUp = new EventTrigger.Entry();

        entryUp.eventID = EventTriggerType.PointerUp;

        entryUp.callback.AddListener(
            (data) => { OnPointerUpDelegate((PointerEventData)data); }
        );

        myEventTrigger.triggers.Add(entryUp);
    }

	/// <summary>
	/// Caches the sibling components and locates the head transform. It creates the state machine
	/// and registers all states, resets the death markers and statistics, and hooks the kill
	/// handler. Any debug damage conditions are registered last.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected void ManualAwake()
	{
		AnimationNotifier = GetComponent<AnimationNotifier>();
		MyLifeModule = GetComponent<LifeModule>();
		Equipment = GetComponent<FighterEquipment>();

		if (m_isBanner)
		{
			headTransform = transform;
		}
		else
		{
			// The search includes this object's own transform and stops at the first transform
			// whose name matches exactly. If none matches, the root transform stands in as the
			// head.
			Transform[] children = GetComponentsInChildren<Transform>();

			for (int i = 0; i < children.Length; i++)
			{
				Transform t = children[i];
				if (t.name.CompareTo(HEAD_TRANSFORM_NAME) == 0)
				{
					headTransform = t;
					break;
				}
			}
			if (headTransform == null)
			{
				headTransform = transform;
			}
		}

		// The state machine is created before states are added, and Initialize relies on idleState
		// being registered when it changes state.
		Fsm = FSM.CreateFSM(this);

        MyAnimator = gameObject.GetComponent<Animator>();
		MyAI = GetComponent<NewFighterAI>();
        MyIk = gameObject.GetComponent<FighterIK>();
		MyStats = gameObject.GetComponent<FighterStatsMonobehaviourWrapper>().fighterStats;
		Fx = gameObject.GetComponent<AbstractFighterFXAndSound>();

		Fsm.AddFSMState(idleState, fightingState, movingState, deathState, showingResultsState, stunnedState, selectingTarget, endStepState, pushedState, fleeState, executeManualAction, groundedState, dissapearingState, introState, surrenderState);

		MemorableDeathExecuter = MEMORABLE_DEATHS.None;
		MemorableDeathReceiver = MEMORABLE_DEATHS.None;

		MyCombatStatistics = new CombatStatistics();
		MyLifeModule.OnKill += HandleOnKill;

		foreach (DamageCondition.DamageConditionSerializable _damageCondition in debugDamageConditions)
		{
			RegisterDamageCondition(_damageCondition);
		}
	}

    #endregion



    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetFighterLevel()
    {
        return MyStats.GetLevel();
    }
	#region Skills
	[MethodImpl(MethodImplOptions.NoInlining)]
	public AbstractFighter[] GetEnemiesInRange(bool includeBanners = false)
	{
		// The attack range stat is truncated to a whole number of hexes, so 2.9 counts as 2.
		int range = (int)GetStatValue(StatType.ATTACK_RANGE);
		return MyGrid.InAttackRange(this, range, IsPlayer, includeBanners);
	}
	#endregion

	#region Combat
	/**
     * Determines if this fighter can attack to a target fighter.
     * @param _target: The unit being targeted.
     * It must be neither grounded nor stunned, and the distance to the unit
     * it is trying to hit must be less or equal to the attack range.
     * This doesn't consider if the units can see each other.
     * */
	[MethodImpl(MethodImplOptions.NoInlining)]
    public bool CanAttackTo(AbstractFighter _target)
    {
        bool isGrounded = IsGrounded();
        bool stunned = IsConditionActive(DamageTypes.STUN);
        // Range is truncated to whole hexes and compared with the hex distance, so a target
        // exactly at range can still be attacked.
        int attackRange = (int)GetStatValue(StatType.ATTACK_RANGE);
        int distance = HexCoord.Distance(GetPoint(), _target.GetPoint());
		return !isGrounded && !stunned && distance <= attackRange;
    }


    /// <summary>
    /// True only when the attacker stands exactly behind this fighter at a distance equal to the
    /// attacker's attack range. The hex direction is taken from the fighter's Y rotation and
    /// stepped backward from its cell by that range. With forward direction (1,0), range 2 and the
    /// fighter at (3,3), only an attacker at (1,3) counts.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsBack(AbstractFighter _attacker)
    {
        Vector3 _localEuler = MyTransform.localEulerAngles;
        Vector2 _forwardBackneigbourg = GFFGrid.GetHexForwardDirection(_localEuler.y);
        HexCoord _pointForwardBackNeighbourg = new HexCoord((int) _forwardBackneigbourg.x,(int) _forwardBackneigbourg.y);
        HexCoord currentPoint = GetPoint();
        float attackRange = _attacker.GetStatValue(StatType.ATTACK_RANGE);
        HexCoord backNeighborPoint = currentPoint - _pointForwardBackNeighbourg.Scale(attackRange);
        return _attacker.GetPoint() == backNeighborPoint;
    }
	#endregion
}
