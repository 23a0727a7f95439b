using System;
using UnityEngine;

/// <summary>
/// This passive action adds damage to the damage dealt by an active attack skill (any target) if the fighter is using
/// a provoke skill.
/// </summary>
public partial class PassiveAccumulatedDamageToTauntAction : PassiveActionController
{
    [SerializeField] private ActiveSkillSO m_tauntSkill;
    private int percentajeToApply;
    private float m_totalDamageToAdded;
    private bool m_attackApplied;

    /// <summary>
    /// Start the execution of an action.
    /// </summary>
    /// <param name="_callback">The callback to call once the action is done.</param>
    public override void StartExecutingAction(Action _callback)
    {
        // The base start runs first so that Executer and Action are set before the subscriptions
        // and skill lookup below use them.
        base.StartExecutingAction(_callback);

        m_attackApplied = false;

        // Subscribes now and again on combat start; SubscribeToAttacks removes handlers before
        // adding them, so the second call does not double them.
        SubscribeToAttacks(true);
        CombatManager.OnCombatStarted -= OnCombatStarted;
        CombatManager.OnCombatStarted += OnCombatStarted;

        CombatManager.Instance.OnLastDeathState -= OnLastDeathState;
        CombatManager.Instance.OnLastDeathState += OnLastDeathState;

        // Get the taunt skill of the Executer and the percentaje that it applies.
        ActionController skill = CombatManager.Instance.SkillsManager.GetActiveSkillIfExist(Executer, Executer,
            m_tauntSkill);
        // Without an active taunt skill the percentaje stays at zero.
        percentajeToApply = skill != null ? (int)skill.Action.value : 0;
    }

    /// <summary>
    /// If one of the valid attacks has been receibed, its damage is accumulated.
    /// </summary>
    /// <param name="_other">The fighter that has attacked.</param>
    /// <param name="_attackType">The attack type.</param>
    /// <param name="_totalDamage">The total damage that the other fighter has delivered.></param>
    private void OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
    {
        // Get the taunt skill of the Executer.
        ActionController skill = CombatManager.Instance.SkillsManager.GetActiveSkillIfExist(Executer, Executer,
            m_tauntSkill);

        // Without a taunt skill the action ends once no damage is accumulated.
        if (skill == null)
        {
            // Without a taunt skill, damage already stored is kept for the next attack, and the
            // action only ends once nothing is stored.
            if (m_totalDamageToAdded == 0)
                EndAction();
            return;
        }

        // Traps, walls, damage conditions and cliffs are not attacks by a fighter, so they add
        // nothing to the stored damage.
        if (_attackType == AttackTypes.TRAP || _attackType == AttackTypes.WALL)
            return;

        if (_attackType == AttackTypes.DAMAGE_CONDITION
            || _attackType == AttackTypes.CLIFF)
            return;

        // A counter clears what was stored so far, but the damage of the counter itself is then
        // stored.
        if (_attackType == AttackTypes.COUNTER)
            RestartCounterAndDestroyIfNecessary();

        FighterStats.StatEntry hp = Executer.MyStats.GetStat(StatType.HEALTH);
        int health = hp.GetTotalIntValue();
        // Percent of max health that this hit would add, in integer math: 10 damage at 50% on 400
        // health gives 5 * 100 / 400 = 1. Health of zero would throw here.
        int percentaje = CalculateDamageToAdd(_totalDamage) * 100 / health;

        // If the damage is too small, a minimum damage is calculated by hand.
        if (percentaje < 1)
        {
            // Integer division: 250 health gives 2, while health under 100 gives 0, so nothing is
            // added and no refresh happens.
            _totalDamage = health / 100;
            // With 2 and 50%, this stores 200 / 50 = 4, which CalculateDamageToAdd turns back into
            // 2, about 1% of health. A percentajeToApply of zero would throw here.
            _totalDamage = Mathf.CeilToInt(_totalDamage * 100) / percentajeToApply;
        }

        m_totalDamageToAdded += _totalDamage;

        if (_totalDamage > 0)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Subscribes to the attacks once the combat starts.
    /// </summary>
    /// <param name="combatManager"></param>
    public void OnCombatStarted(CombatManager combatManager)
    {
        SubscribeToAttacks(true);
    }

    /// <summary>
    /// Event that triggers on the last death state of the combat.
    /// </summary>
    /// <param name="_gameOver">Whether the battle is over.</param>
    /// <param name="_surrender">Whether it was because of surrender.</param>
    /// <param name="_thereAreMoreRounds">Whether there are more rounds.</param>
    private void OnLastDeathState(bool _gameOver, bool _surrender, bool _thereAreMoreRounds)
    {
        // We unsubscrive from the attacks.
        SubscribeToAttacks(false);
    }

    /// <summary>
    /// When the action dies.
    /// </summary>
    private void OnDestroy()
    {
        // Clears the stored damage even when the object is destroyed without going through
        // RestartCounterAndDestroyIfNecessary.
        m_totalDamageToAdded = 0;
        SubscribeToAttacks(false);

        CombatManager.OnCombatStarted -= OnCombatStarted;
        if (CombatManager.Instance != null)
            CombatManager.Instance.OnLastDeathState -= OnLastDeathState;
    }

    // NORMAL ATTACK LISTENER
    // ----------------------------------------------------

    /// <summary>
    /// It will handle the attacks when it is the turn of the card when it attack a valid damage action.
    /// The damage accumulated is added to each attack coming from the executer of the skill.
    /// </summary>
    /// <param name="_attackResult">The attack result coming from the executer.</param>
    /// <returns>Returns the extra damage added to the attack and the type of attack that has been received.</returns>
    private AbstractFighter.AttackResult HandleExecuterAttack(AbstractFighter.AttackResult _attackResult)
    {
        // Blocked attacks neither receive the bonus nor clear the stored damage.
        if (_attackResult.attackType == AttackTypes.BLOCK)
            return _attackResult;

        // Every hit by the executer during the step gets the full bonus; the stored damage is only
        // cleared when the step ends.
        if (_attackResult.attacker == Executer)
        {
            // The value added will be the damage obtained by the host for each attack given.
            float valueAdded = CalculateDamageToAdd(m_totalDamageToAdded);

            _attackResult.damage += valueAdded;

            m_attackApplied = true;
        }
        // Counters cannot accumulate damage.
        else if (_attackResult.attackType == AttackTypes.COUNTER)
        {
            RestartCounterAndDestroyIfNecessary();
        }

        return _attackResult;
    }

    /// <summary>
    /// It will handle the attacks of other characters. When a Block or Counter attack hits the executer the
    /// accumulated damage needs to be restarted, and the action destroyed if there are no Provoke skills remaining.
    /// </summary>
    /// <param name="_attackResult">The attack result coming from the other fighter.</param>
    /// <returns>Returns the attack result unchanged.</returns>
    private AbstractFighter.AttackResult HandleEnemyAttack(AbstractFighter.AttackResult _attackResult)
    {
        // Only blocks or counters made against the executer clear the stored damage.
        if (_attackResult.target == Executer)
        {
            if (_attackResult.attackType == AttackTypes.BLOCK
                || _attackResult.attackType == AttackTypes.COUNTER)
            {
                RestartCounterAndDestroyIfNecessary();
            }
        }

        return _attackResult;
    }

    // ----------------------------------------------------

    /// <summary>
    /// Subscribes to or unsubscribes from the attacks of the executer and of its enemies.
    /// </summary>
    /// <param name="_subscribe">Determines whether subscribes or deletes the subscription to attacks.</param>
    private void SubscribeToAttacks(bool _subscribe)
    {
        // If there is not executer no need to subscribe.
        if (Executer == null)
            return;

        // To check the damage that a skill can receive.
        Executer.OnAttack -= HandleExecuterAttack;
        // Handlers are always removed first so that repeated subscribe calls leave exactly one of
        // each.
        Executer.OnAttackReceived -= OnAttackReceived;

        TurnsManager.OnTurnStepEnds -= ExecuterOnOnMovementEnded;

        // To check the damage that a skill can receive.
        if (_subscribe)
        {
            Executer.OnAttack += HandleExecuterAttack;
            Executer.OnAttackReceived += OnAttackReceived;

            TurnsManager.OnTurnStepEnds += ExecuterOnOnMovementEnded;
        }

        if (CombatManager.Instance == null)
            return;

        // It is needed to suscribe all the enemies of the Executer.
        foreach (AbstractFighter item in CombatManager.Instance.GetFighters(!Executer.IsPlayer, null, false, false))
        {
            // Handlers are removed from each enemy before re-adding them, so repeated calls do not
            // stack them.
            if (item == null)
                continue;

            item.OnAttack -= HandleEnemyAttack;

            if (_subscribe == false)
                continue;

            item.OnAttack += HandleEnemyAttack;
        }
    }

    /// <summary>
    /// Evaluates the action when a turn step ends. If an attack has been done with the accumulated damage,
    /// the accumulated damage is restarted.
    /// </summary>
    /// <param name="target"></param>
    private void ExecuterOnOnMovementEnded(ITurnTarget target)
    {
        // Clearing waits until the end of the step so all hits of a multi-hit attack get the same
        // bonus.
        if (m_attackApplied)
            RestartCounterAndDestroyIfNecessary();

        m_attackApplied = false;
    }

    /// <summary>
    /// Refresh correclty the state of the action so the UI can feedback the decision once the attack is done.
    /// </summary>
    /// <param name="_positiveChange">Determines if the refresh has been done to determine that the percentage has 
    /// changed.</param>
    protected override void Refresh(bool _positiveChange = true)
    {
        base.Refresh(_positiveChange);

        if (m_assignedUIFeedback != null)
        {
            m_assignedUIFeedback.valueText.text = GetText();
        }
    }

    /// <summary>
    /// Restarts the accumulated damage, and destroys the action if the taunt skill no longer exists.
    /// </summary>
    private void RestartCounterAndDestroyIfNecessary()
    {
        // Provoke skill needed to be verified that it still continues alive.
        ActionController skill = CombatManager.Instance.SkillsManager.GetActiveSkillIfExist(Executer, Executer,
            m_tauntSkill);

        if (skill == null)
        {
            m_totalDamageToAdded = 0;
            // Refresh(false) reports the drop to zero as a negative change to the base class.
            Refresh(false);

            EndAction();
        }
        else
        {
            m_totalDamageToAdded = 0;
            Refresh(false);
        }
    }

    /// <summary>
    /// Returns the readable representation of the effect of this action.
    /// </summary>
    /// <param name="_positive">Determines whether the Effect is positive or not.</param>
    public override string GetReadableEffect(bool _positive)
    {
        FighterStats.StatEntry hp = Executer.MyStats.GetStat(StatType.HEALTH);
        int health = hp.GetTotalIntValue();
        // The integer division happens before CeilToInt, so the result is rounded down: 7 on 300
        // health gives 2.
        int percentaje = Mathf.CeilToInt(CalculateDamageToAdd(m_totalDamageToAdded) * 100 / health);
        return string.Format("{0}", percentaje.ToString());
    }

    /// <summary>
    /// Returns the text that will be fedback in the UI.
    /// </summary>
    /// <returns>Returns the text that will be fedback in the UI.</returns>
    public string GetText()
    {
        return string.Format("{0}%", GetReadableEffect(true));
    }

    /// <summary>
    /// Returns the damage that needs to be added to the hit taking the damage accumulated into account.
    /// </summary>
    /// <param name="damageAccumulated">The total damage accumulated so far.</param>
    /// <returns>Returns the damage that needs to be added to the hit.</returns>
    public int CalculateDamageToAdd(float damageAccumulated)
    {
        // Returns 0 before start has read the taunt value, or when the taunt value is 0.
        if (percentajeToApply == 0)
            return 0;

        // Always rounds up: 15 damage at 10% gives CeilToInt(1.5) = 2.
        int calculateDamage = Mathf.CeilToInt((damageAccumulated * percentajeToApply) / 100);

        return calculateDamage;
    }
}
