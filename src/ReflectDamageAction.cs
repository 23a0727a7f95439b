using System;
using Settworks.Hexagons;

/// <summary>
/// This action softens the damage when a skill hits the card that is using it. A percentaje of the
/// damage received is delivered to the target that hit the skill.
/// </summary>
public partial class ReflectDamageAction : PassiveActionController
{
    public float percentOfDamageReflected = 1f;

    /// <summary>
    /// Start the execution of an action.
    /// </summary>
    /// <param name="_callback">The callback to call once the action is done.</param>
    public override void StartExecutingAction(Action _callback)
    {
        base.StartExecutingAction(_callback);

        // Removed again in RemoveAction; the executer must be set before this.
        Executer.OnAttackReceived += HandleOnAttackReceived;
    }

    /// <summary>
    /// Remove the effect of the skill and all variables affected by it. 
    /// </summary>
    /// <param name="_manual">Determines whether the action ends due to the player's action.</param>
    /// <param name="_autoDestroy">Enables the game object of the skill to be removed.</param>
    protected override void RemoveAction(bool _manual, bool _autoDestroy = true)
    {
        base.RemoveAction(_manual, _autoDestroy);

        Executer.OnAttackReceived -= HandleOnAttackReceived;
    }

    /// <summary>
    /// Reflects the damage taken by the skill to the target that has hit it.
    /// </summary>
    /// <param name="_attacker">The one that has attacked the executer of the skill.</param>
    /// <param name="_attackType">The type of attack that hit the executer.</param>
    /// <param name="_totalDamage">The total damage inflicted.</param>
    private void HandleOnAttackReceived(AbstractFighter _attacker, AttackTypes _attackType, float _totalDamage)
	{
        // Damage with no source, such as environment effects, cannot be reflected.
        if (_attacker == null)
            return;

        if (_attackType == AttackTypes.DAMAGE_CONDITION)
            return;

        // Check if is in range.
        if (_attackType == AttackTypes.SKILL)
        {
            // Only skills from adjacent hexes (distance 0 or 1) can be reflected; other attack
            // types are not range-checked.
            int distance = HexCoord.Distance(_attacker.GetPoint(), Executer.GetPoint());

            if (distance > 1)
                return;
        }

        // Check if the effect has occurred.
        bool procked = DRAVOLIN.Singleton<DRAVOLIN.DependentRandom>.instance.IsProcked(Executer.gameObject.GetInstanceID().ToString(), this.Action.value, false);

        // Action.value is passed as the proc chance, keyed by the executer's instance id.
        if (procked)
        {
            // Apply effects.
            GFFLabelManager.Instance.SetNextImageForLabel(_attacker.transform,
                            this.PassiveSkillSO.spriteIcon,GFFLabelManager.NextLabelImageType.DAMAGE);

            // Reflect hit to the enemey.
            _attacker.ApplyDamage(Executer, AttackTypes.SKILL, _totalDamage * percentOfDamageReflected);
        
            Refresh();
        }
    }

    /// <summary>
    /// Returns the readable repressentation of the contributions given by the skill.
    /// </summary>
    /// <param name="_positive">Determines whether the contribution is positive.</param>
    public override string GetReadableEffect(bool _positive)
    {
        if (_positive)
            return string.Empty;

        // A negative effect returns this marker instead of readable text.
        return "SKIP_LABEL";
    }
}
