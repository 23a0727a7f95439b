using GeneraUtils;
using System;
using UnityEngine;
using UnityEngine.UI;

[SelectionBase]
public abstract partial class AbstractFighter : MonoBehaviour, ITurnTarget
{
    public delegate void AttackReceivedHandler(ActiveAttack reception);
    public delegate void AttackHandle(ActiveAttack handle);
    /// <summary>
    /// Handlers set allowCounter and allowSE through out parameters, so with several subscribers
    /// only the last one's values reach the caller.
    /// </summary>
    public delegate void PreAttackHandle(ActiveAttack preActive,out bool allowCounter,out bool allowSE);
    public delegate void PreCounterHandle(ActiveAttack counterActive, out bool allowSE);
    public delegate void ReadyToExecuteSkill();
    public delegate void ClickedHandler();
    public delegate void AttackAbsorved(BaseSkill skill);
    public delegate void ConditionMissHandler(GameSkill skill, int value);
    public delegate void ConditionControllerHandler(AbstractFighter target, Condition target_effect, AbstractFighter source);
	public delegate void HackSuccesesHandler(HackSystem system, float chance, bool succesesful);

    /// <summary>
    /// Events with no subscribers are null in C#, so they need a null check before raising.
    /// </summary>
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
    /// Static, unlike the other events: one subscription hears every fighter's death, and the
    /// fighter is passed in. A subscriber that is destroyed stays referenced until it unsubscribes.
    /// </summary>
    public static event Action<AbstractFighter> OnKilled;


    public event AttackAbsorved OnAttackAbsorved;
    public event Action TrapDodged;
}
