/*
 * Declares the callback signatures and events through which a fighter announces attacks, counters,
 * condition outcomes, clicks, skill readiness, hack success counts and being killed. Several
 * delegates return a value, so subscribers can hand back a replacement result rather than only
 * observe.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[SelectionBase]
public abstract partial class AbstractFighter : MonoBehaviour, ITurnTarget
{
    public delegate void AttackReceivedHandler(AbstractFighter _other, AttackTypes _attackType, float _totalDamage);
    /// <summary>
    /// These three take and return an AttackResult so a subscriber can pass back a modified result;
    /// with several subscribers, a direct invoke yields only the last handler's return value.
    /// </summary>
    public delegate AttackResult AttackHandle(AttackResult _attackResult);
    public delegate AttackResult PreAttackHandle(AttackResult _attackResult);
    public delegate AttackResult PreCounterHandle(AttackResult _attackResult);
    public delegate ActionController ReadyToExecuteSkill(AbstractFighter _who);
    public delegate void ClickedHandler(AbstractFighter _who);
    public delegate void AttackAbsorved();
    public delegate void ConditionMissHandler(DamageCondition.DamageConditionSerializable _condition, bool _byModifiers);
    public delegate void ConditionControllerHandler(ConditionController _conditionController, int _quantity);
	/// <summary>
	/// Receives the current success count and the target and returns a count, so a subscriber can
	/// adjust the successes.
	/// </summary>
	public delegate int HackSuccesesHandler(int _currentSuccess, AbstractFighter _target);

    public event AttackReceivedHandler OnAttackReceived;
    public event AttackHandle OnAttack;
    public event PreAttackHandle OnPreAttack;

    public event PreCounterHandle OnCounterReceived;
    public event ReadyToExecuteSkill OnReadyToExecuteSkill;


    public event ClickedHandler OnClickedUp;
    public event ClickedHandler OnClickedDown;

    public event EventHandler OnReadyToStartStep;

    public event ConditionControllerHandler OnConditionAdded;
    public event ConditionMissHandler OnConditionMiss;
	public event HackSuccesesHandler OnSuccesesCalculated;

    /// <summary>
    /// Static, so one subscription covers every fighter; the argument tells which fighter it
    /// concerns.
    /// </summary>
    public static event Action<AbstractFighter> OnKilled;


    public event AttackAbsorved OnAttackAbsorved;
    public event Action TrapDodged;
}
