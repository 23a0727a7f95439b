using System.Collections;
using System.Collections.Generic;
using Settworks.Hexagons;
using UnityEngine;

/// <summary>
/// Members of the fighter that its states, actions and the combat call.
/// </summary>
public abstract partial class AbstractFighter
{
    public FighterTypes type;

    public HexCoord GetPoint()
    {
        return MyGrid.GetPoint(MyTransform);
    }

    public HexCoord GetPoint(Vector3 _offset)
    {
        return MyGrid.GetPoint(MyTransform.position + _offset);
    }

    /// <summary>
    /// The cell right behind this fighter.
    /// </summary>
    public HexCoord GetBack()
    {
        return GFFGrid.GetHexForwardPoint(MyTransform, GetPoint(), 180f);
    }

    public IEnumerable<HexCoord> GetNeighbours()
    {
        return GetPoint().Neighbors();
    }

    /// <summary>
    /// Power of an AI enemy as missions rate it: its stats' real power, without class modifiers,
    /// as its stats were generated from the mission's power.
    /// </summary>
    public float GetEnemyMissionPower()
    {
        return MyStats.GetPowerFloat(true);
    }

    /// <summary>
    /// Survivors start the next round idle on their cell.
    /// </summary>
    public void ResetForNextRound()
    {
        ChangeStateToIdle();
        MyGrid.Snap(MyTransform);
        desiredFixedPosition = MyTransform.position;
    }

    /// <summary>
    /// The fighter enters the arena, celebrating when asked; _callback runs once it stands there.
    /// </summary>
    public void ArenaEnterAnimation(System.Action _callback, bool _celebration)
    {
        if (_celebration)
            AddedToArenaCelebration();
        if (_callback != null)
            _callback();
    }

    public void AddedToArenaCelebration()
    {
        MyAnimator.SetTrigger("win");
    }

    public string GetFighterId()
    {
        return Data.id;
    }

    public string GetFighterName()
    {
        return Data.name;
    }

    public bool HasData()
    {
        return Data != null;
    }

    /// <summary>
    /// Fighters the AI leaves out of its targets: the dead.
    /// </summary>
    public bool Ignore()
    {
        return IsDead();
    }

    /// <summary>The head's point in the world, or in the fighter's own space when _local.</summary>
    public Vector3 GetHeadPoint(bool _local = false)
    {
        return _local ? transform.InverseTransformPoint(headTransform.position) : headTransform.position;
    }

    /// <summary>
    /// Delay before this fighter's next step starts; it is used once.
    /// </summary>
    public void SetDelayWhenStepStarts(float _delay)
    {
        startStepDelayVolatil = _delay;
    }

    public void ToShowingResults(bool _win, Vector3 _position, Quaternion _rotation)
    {
        Fsm.ChangeState(showingResultsState, new Hashtable { { "win", _win }, { "position", _position }, { "rotation", _rotation } });
    }

    public Transform GetHips()
    {
        return Hip;
    }

    public Transform GetHead()
    {
        return headTransform;
    }

    /// <summary>
    /// While on, LateUpdate pulls the fighter towards _desiredPosition along the push curve.
    /// </summary>
    public void ToggleSnapToDesiredPosition(bool _snap, Vector3 _desiredPosition = default(Vector3))
    {
        snapToDesiredFixedPosition = _snap;
        if (_snap)
        {
            desiredFixedPosition = _desiredPosition;
            snapCurveEvaluationtime = 0f;
        }
    }

    public bool IsGrounded()
    {
        return Fsm.GetCurrentState() == groundedState;
    }

    /// <summary>
    /// The idle the animator should return to: on the ground (unless _ignoreGrounded), stunned,
    /// blind or normal.
    /// </summary>
    public IDLE_ANIMATIONS GetIdleAnimation(bool _ignoreGrounded)
    {
        if (!_ignoreGrounded && IsGrounded())
            return IDLE_ANIMATIONS.Ground;
        if (IsConditionActive(DamageTypes.STUN))
            return IDLE_ANIMATIONS.Stunned;
        if (IsConditionActive(DamageTypes.BLIND))
            return IDLE_ANIMATIONS.Blind;
        return IDLE_ANIMATIONS.Idle_Normal;
    }

    public bool IsInIdleAnimation()
    {
        AnimatorStateInfo info = MyAnimator.GetCurrentAnimatorStateInfo(0);
        return info.IsName("IdleNormal") || info.IsName("IdleBlind") || info.IsName("IdleStunned");
    }

    /// <summary>
    /// Damage this fighter takes from _attacker: the attacker's damage times the modifier (the
    /// critical multiplier on a critic), reduced by this fighter's armor.
    /// </summary>
    public float CalculateDamage(AbstractFighter _attacker, AttackTypes _type, bool _isCritic, float _damageModifier)
    {
        float damage = _attacker.GetStatValue(StatType.DAMAGE) * _damageModifier;
        if (_isCritic)
            damage *= _attacker.GetStatValue(StatType.CRITICAL_DAMAGE_MULTIPLIER);
        return damage * 100f / (100f + GetStatValue(StatType.ARMOR));
    }

    public void SetAutoMode(CombatManager.AUTO_MODE _autoMode)
    {
        autoMode = _autoMode;
    }

    /// <summary>
    /// The fighter does nothing on its next step.
    /// </summary>
    public void SkipNextTurn()
    {
        skipMyTurnVolatil = true;
    }

    public void MarkForMemorableDeath(bool _asExecuter, AttackResult _attackResult)
    {
        if (_asExecuter)
            MemorableDeathExecuter = MEMORABLE_DEATHS.Execution;
        else
            MemorableDeathReceiver = MEMORABLE_DEATHS.Execution;
    }

    private void OnExit(CombatManager.EXIT_REASON _reason)
    {
        CombatManager.Instance.OnExit -= OnExit;
    }
}
