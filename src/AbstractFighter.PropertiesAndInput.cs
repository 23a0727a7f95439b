/*
 * Exposes a fighter's components and combat state through properties, moves the fighter each frame
 * through root motion and curve-driven position snapping, forwards pointer clicks as events, and
 * keeps registries of damage conditions and condition controllers. Click events fire only when the
 * fighter is alive and neither a tutorial block nor a drag order is active. Both registries are
 * dictionaries keyed by damage type, each holding a list. Entries of one type build up in that
 * list until the type is unregistered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using o = UnityEngine.Object;

public abstract partial class AbstractFighter : MonoBehaviour, ITurnTarget
{
    #region Events

    public delegate void MovementEnded(bool _thereAreEnemiesInRange, AbstractFighter _who);

    public event MovementEnded OnMovementEnded;

    public delegate void OnMovementStarted(ActionController _movementAction);

    public event OnMovementStarted MovementStarted;
    #endregion Events

    #region Dodge
    /// <summary>
    /// This shit used to dodge
    /// </summary>
    public bool DodgeTrap
    {
        // The backing field is a stack counter rather than a flag: each true assignment adds one
        // and each false assignment removes one. Two trues and one false leave a count of 1, so
        // the getter still returns true.
        get { return m_dodgeTrap > 0; }
        set
        {
            m_dodgeTrap += !value ? -1 : 1;
            // The clamp stops extra false assignments from pushing the count below zero, so the
            // next true assignment turns dodging back on.
            m_dodgeTrap = Mathf.Clamp(m_dodgeTrap, 0, int.MaxValue);
        }
    }

    public bool AvoidTraps
    {
        get { return m_avoidTraps; }
        set { m_avoidTraps = value; }
    }

    public int DodgeTrapCountStack { get { return m_dodgeTrap; } }
    #endregion Dodge

    /// <summary>
    /// Caches the transform on first access so later reads skip the component lookup; the private
    /// setter can replace the cached value.
    /// </summary>
    public Transform MyTransform { get { if (myTransform == null) myTransform = transform; return myTransform; } private set { myTransform = value; } }
    public LifeModule MyLifeModule { get { return m_lifeModule; } private set { m_lifeModule = value; } }
    public Animator MyAnimator { get { return m_myAnimator; } private set { m_myAnimator = value; } }
    public FighterRotationMovement FighterMovementRotation { get { return m_fighterMovementRotation; } private set { m_fighterMovementRotation = value; } }
    public NewFighterAI MyAI { get { return m_myAI; } private set { m_myAI = value; } }
    /// <summary>
    /// Player status comes from the GameObject's tag on every read and is not stored.
    /// </summary>
    public bool IsPlayer { get { return CompareTag("Player"); } }
    public bool IsBanner { get { return m_isBanner; } }

    public FSM Fsm { get { return m_fsm; } private set { m_fsm = value; } }
    public AbstractFighter SelectedEnemy
    {
        get { return selectedEnemy; }
        private set
        {
            // Keeps the IK in step with the selection: a new enemy makes the IK aim at that
            // enemy's transform, and null clears the IK target.
            selectedEnemy = value;
            if (value != null)
                MyIk.SetTarget(value.MyTransform, false);
            else MyIk.SetTarget(null, false);
        }
    }

    public FighterStats MyStats { get { return m_myStats; } private set { m_myStats = value; } }
    public AbstractFighterFXAndSound Fx { get { return m_fx; } private set { m_fx = value; } }
    public AnimationNotifier AnimationNotifier { get { return m_animNotifier; } private set { m_animNotifier = value; } }
    public FighterData Data { get { return fighterData; } set { fighterData = value; } }
    public FighterEquipment Equipment { get { return m_fighterEquipment; } private set { m_fighterEquipment = value; } }
    public FighterIK MyIk { get { return m_ik; } private set { m_ik = value; } }
    public CombatStatistics MyCombatStatistics { get { return m_combatStatistics; } private set { m_combatStatistics = value; } }

    public Transform Hip { get { return pelvis; } private set { pelvis = value; } }
    public bool DidSomethingOnLastTurnStep { get { return m_didSomethingLastTurnStep; } private set { m_didSomethingLastTurnStep = value; } }
    public int AddedIndex { get { return m_addedIndex; } private set { m_addedIndex = value; } }

    public bool TargetOfSkillLock { get { return m_targetOfSkillLock; } set { m_targetOfSkillLock = value; } }
    public int Kills { get { return m_kills; } private set { m_kills = value; } }
    /// <summary>
    /// Defina what was the last memorable to execute this particular guy
    /// </summary>
    public MEMORABLE_DEATHS MemorableDeathExecuter
    {
        get { return _memorableDeathExecuter; }
        set { _memorableDeathExecuter = value; }
    }
    /// <summary>
    /// Defina what was the last memorable death executed by this guy
    /// </summary>
    public MEMORABLE_DEATHS MemorableDeathReceiver
    {
        get { return m_memorableDeathReceiver; }
        protected set { m_memorableDeathReceiver = value; }
    }
    public int InitialPower { get { return m_initialPower; } set { m_initialPower = value; } }

    public GFFGrid MyGrid { get; protected set; }

    // PRIVATE
    #region OnKill
    private void HandleOnKill(GameObject _who)
    {
        // Stays null when the fighter killed itself, so the death state then receives a null "who"
        // entry.
        AbstractFighter killedFighter = null;
        if (_who != gameObject)
            killedFighter = _who.GetComponent<AbstractFighter>();
        // OnKilled listeners run before the FSM enters the death state.
        if (OnKilled != null)
            OnKilled(this);
        Fsm.ChangeState(deathState, new Hashtable { { "who", killedFighter } });
    }
    #endregion OnKill

    protected virtual void LateUpdate()
    {
        if (snapToDesiredFixedPosition)
        {
            // Time builds up only while snapping is active. Each frame moves the fighter a
            // curve-evaluated fraction of the remaining distance: a value of 0.5 halves the gap
            // that frame, and a value of 1 lands exactly on desiredFixedPosition.
            snapCurveEvaluationtime += Time.deltaTime;
            MyTransform.position = Vector3.Lerp(MyTransform.position, desiredFixedPosition, pushCurve.curve.Evaluate(snapCurveEvaluationtime));
        }
    }

    private void OnAnimatorMove()
    {
        // Because this callback is defined, Unity leaves root motion to the script. The animator's
        // target rotation is applied under its own flag, even when positional root motion is off.
        if (m_applyRootMotionRotation)
        {
            if (MyAnimator)
                transform.rotation = MyAnimator.targetRotation;
        }

        if (!m_applyRootMotion)
            return;

        if (MyAnimator)
        {
            // When both flags are set, this root rotation overwrites the target rotation written
            // above in the same callback.
            transform.position = MyAnimator.rootPosition;
            transform.rotation = MyAnimator.rootRotation;
        }
    }

    #region Inputs
    #region Click
    public void OnPointerDownDelegate(UnityEngine.EventSystems.PointerEventData data)
    {
        // The press is dropped for a dead fighter, during a tutorial input block, and while a drag
        // order is underway or done, so a drag does not also count as a click.
        if (IsDead())
        {
            // do nothing
            return;
        }
        if (GameFSM.tutorialHelper.blockingButtons)
            return;
        if (DragToGiveOrderController.Dragging
            || DragToGiveOrderController.DragDone)
        {
            return;
        }
        if (OnClickedDown != null)
            OnClickedDown(this);
    }

    public void OnPointerUpDelegate(UnityEngine.EventSystems.PointerEventData data)
    {
        // Uses the same guards as the pointer-down handler, checked in a different order; a press
        // passes only if all of them pass.
        if (GameFSM.tutorialHelper.blockingButtons)
            return;
        if (IsDead())
        {
            // do nothing
            return;
        }
        if (DragToGiveOrderController.Dragging
            || DragToGiveOrderController.DragDone)
        {
            return;
        }
        if (OnClickedUp != null)
            OnClickedUp(this);
    }
    #endregion Click
    #endregion Inputs

    #region Debug
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(transform.position, transform.position + transform.forward * -2);
    }
    #endregion Debug

    #region DamageConditionsTreatment
    public void RegisterDamageCondition(DamageCondition.DamageConditionSerializable _damageCondition)
    {
        // Entries without a condition are skipped. Otherwise a list for the damage type is created
        // on first use, and the result of Copy() is stored rather than the argument itself.
        if (_damageCondition.damageCondition == null)
            return;
        if (damageModifiers.ContainsKey(_damageCondition.damageCondition.damageType) == false)
            damageModifiers.Add(_damageCondition.damageCondition.damageType, new List<DamageCondition.DamageConditionSerializable>());
        damageModifiers[_damageCondition.damageCondition.damageType].Add(_damageCondition.Copy());
    }

    public void RegisterConditionController(ConditionController _conditionController)
    {
        int controllerIndex = 0;
        DamageTypes key = _conditionController.GetDamageType();
        if (conditionControllers.ContainsKey(key) == false)
        {
            conditionControllers.Add(key, new List<ConditionController>());
        }
        conditionControllers[key].Add(_conditionController);
        // The index is the list count after adding, so it starts at 1: the first controller of a
        // type gets 1 and the third gets 3. The same number goes to the counters and to
        // OnConditionAdded listeners.
        controllerIndex = conditionControllers[key].Count;
        SetDamageConditionCounters(key, controllerIndex);
        if (OnConditionAdded != null)
            OnConditionAdded(_conditionController, controllerIndex);
    }

    public Dictionary<DamageTypes, List<ConditionController>> GetAllDamageConditionControllers()
    {
        // Returns the dictionary itself, so a caller that modifies it changes this fighter's
        // registry directly.
        return conditionControllers;
    }

    public void UnregisterDamageConditions(DamageCondition.DamageConditionSerializable _valuePair)
    {
        // Removes the whole list for the damage type rather than one matching entry, so every
        // condition of that type is dropped at once. A type that was never registered is ignored.
        if (damageModifiers.ContainsKey(_valuePair.damageCondition.damageType))
        {
            damageModifiers.Remove(_valuePair.damageCondition.damageType);
        }
    }
    #endregion
}
