using System;
using UnityEngine;

/// <summary>
/// Base for all skills that the passive cards will have.
/// </summary>
public class PassiveActionController : ActionController
{
    protected SkillUiFeedback m_assignedUIFeedback;
    protected bool refreshed;

    // The passive skill this action belongs to.
    public PassiveSkillSO PassiveSkillSO { get; set; }

    /// <summary>
    /// Initializes the ActionController
    /// </summary>
    /// <param name="_action">The current actions.</param>
    /// <param name="level">The level of the action.</param>
    /// <param name="_executer">The fighter that will execute the action.</param>
    /// <param name="_target">The target of the action.</param>
    public override void InitializeAction(ActionController.SerializableAction _action, int level, AbstractFighter _executer,
        AbstractFighter _target, Vector3 _targetPosition = new Vector3())
    {
        // Kept as an override point; it only passes everything on to the base class.
        base.InitializeAction(_action, level, _executer, _target, _targetPosition);
    }

    /// <summary>
    /// Start the execution of an action.
    /// </summary>
    /// <param name="_callback">The callback to call once the action is done.</param>
    public override void StartExecutingAction(Action _callback)
    {
        base.StartExecutingAction(_callback);
    }

    /// <summary>
    /// Ends the action.
    /// </summary>
    protected override void EndAction()
    {
        base.EndAction();
    }

    /// <summary>
    /// Determines whether the action can be applied in combat.
    /// </summary>
    /// <param name="_fighter"></param>
    /// <returns></returns>
    public virtual bool CanApplyActionForCombat(AbstractFighter _fighter)
    {
        // By default a passive may be applied to any fighter in combat; subclasses narrow this.
        return true;
    }

    /// <summary>
    /// Determines whether the action can be applied in city mode.
    /// </summary>
    /// <param name="_fighter"></param>
    /// <returns></returns>
    public virtual bool CanApplyActionForCity(FighterData _fighter)
    {
        // By default a passive may be applied to any fighter in city mode.
        return true;
    }

    /// <summary>
    /// Sets the readable passive action as refreshed.
    /// </summary>
    public void SetAsRefreshed()
    {
        // Marks that the readable effect has been refreshed.
        this.refreshed = true;
    }

    /// <summary>
    /// Assigns the UI Feedback needed to show refreshes of the skill.
    /// </summary>
    /// <param name="uiFeedback">The UI of the skill card.</param>
    public virtual void SetUIFeedback(SkillUiFeedback uiFeedback)
    {
        this.m_assignedUIFeedback = uiFeedback;
    }
}
