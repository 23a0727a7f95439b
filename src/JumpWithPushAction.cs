/*
 * Jumps onto the target's cell, deals scaled skill damage on the hit event and pushes the target,
 * ending the action when the target's push finishes. It replaces the landing search with the
 * target's own point and bases the availability check on the target's PUSH_MULTIPLIER stat. It
 * turns root motion rotation on before the base setup and off after the base teardown, and it
 * scores the skill for the AI.
 */
using UnityEngine;
using System;
using Settworks.Hexagons;

public partial class JumpWithPushAction : JumpBaseAction
{
    /// <summary>
    /// Scales the attack result damage before it is dealt.
    /// </summary>
    public float damageMultiplier = 1f;
    // Executer health fractions under which the AI weighs this jump higher.
    [SerializeField] private float m_thresold_01 = 0.5f;
    [SerializeField] private float m_thresold_02 = 0.25f;
    private Quaternion originalRotation;
    private Quaternion targetRotation;
    /// <summary>
    /// Set when the push finishes or when no push happens.
    /// </summary>
    private bool pushEnded;


    public override string DoErrorsCheckBeforeApply()
    {
        string error = null;

        bool validPositionExist = false;
        // Only the target's push stat decides; the no-space message is reused when that stat is
        // zero or below, and no landing position is computed.
        validPositionExist = Target.GetStatValue(StatType.PUSH_MULTIPLIER) > 0;
        if (!validPositionExist)
        {
            error = RebornLocalization.Get("NO_SPACE_TO_JUMP_ERROR");
        }

        return error;
    }

    public override void StartExecutingAction(Action _callback)
    {
        // Enabled before the base setup starts the animation; EndAction disables it after the base
        // cleanup.
        Executer.SkillToggleRootMotionRotation(true);
        base.StartExecutingAction(_callback);
    }

    protected override void EndAction()
    {
        base.EndAction();
        Executer.SkillToggleRootMotionRotation(false);
    }

    #region All Push related functions

    protected override void HitAction()
    {
        // The hit lands only when the executer is within one hex of the target; otherwise nothing
        // is counted or dealt, and the action is not ended here.
        int distanceBetweenPoints = HexCoord.Distance(Executer.GetPoint(), Target.GetPoint());
        if (distanceBetweenPoints > 1)
        {
            return;
        }

        Executer.MyCombatStatistics.attacksDone++;

        if (this == null)
            return;
        AbstractFighter.AttackResult attackResult = Executer.fightingState.GenerateAttackResult(Executer, Target, 1, AttackTypes.SKILL);
        // Push length comes from the action value truncated to int, and CheckAttackResultTable can
        // still change it because it takes the result by ref.
        attackResult.pushedCells = (int)Action.value;
        Executer.CheckAttackResultTable(ref attackResult);
        Target.ApplyDamage(Executer, attackResult.attackType, attackResult.damage * damageMultiplier, false, true, Target.GetHitAnimation(attackResult), DamageTypes.NONE, null);

        if (attackResult.pushedCells > 0)
        {
            // The hex the executer jumped from is passed as the origin of the push line, together
            // with the result's targetHexPoint and cell count.
            HexCoord originalPosition = CombatManager.Instance.Grid.GetPoint(this.originalPosition);

            HexCoord arrivalPosition = CombatManager.Instance.Grid.GetValidTargetPointInStraightOrPerpendicularLine(originalPosition,
                                                                                                                    Target, attackResult.targetHexPoint,
                                                                                                                    attackResult.pushedCells);

            // The target first faces the jump origin, then the point GetBack returns after that
            // turn, so the order of these two calls matters.
            Target.GetComponent<FighterRotationMovement>().LookAtPoint(this.originalPosition, true);
            Target.GetComponent<FighterRotationMovement>().LookAtPoint(Target.GetBack().Position3D(), true);
            Target.ChangeStateToPush(attackResult, arrivalPosition, 0f, true);

            // Target_Fsm_OnStateChange ends the action once the push is over.
            Target.Fsm.OnStateChange += Target_Fsm_OnStateChange;
        }
        else
        {
            // Without a push, only the flag is set here.
            pushEnded = true;
        }
    }

    private void Target_Fsm_OnStateChange(FSM.FSMState _oldState, FSM.FSMState _newState)
    {
        // Unsubscribes through the old state's owner, marks the push done and ends the action; the
        // second branch covers a change from EndStepState to IdleState.
        if (_oldState.GetType() == typeof(AbstractFighter.PushedState))
        {
            AbstractFighter target = _oldState.owner as AbstractFighter;
            target.Fsm.OnStateChange -= Target_Fsm_OnStateChange;
            pushEnded = true;
            EndAction();
        }
        else if (_oldState.GetType() == typeof(AbstractFighter.EndStepState) && _newState.GetType() == typeof(AbstractFighter.IdleState))
        {
            AbstractFighter target = _oldState.owner as AbstractFighter;
            target.Fsm.OnStateChange -= Target_Fsm_OnStateChange;
            pushEnded = true;
            EndAction();
        }
        // Runs only when the target's state change marks the end of the push.
    }

    #endregion

    protected override HexCoord GetValidAttackPosition(AbstractFighter _executer, AbstractFighter _target,
        Vector3 _targetPosition, out bool _validPositionExist)
    {
        // Records the rotations and the start position, and always reports a valid landing on the
        // target's own point, so StartExecutingAction does not abort here for lack of space.
        originalRotation = _executer.MyTransform.rotation;
        targetRotation = originalRotation * Quaternion.AngleAxis(180f, Vector3.up);
        originalPosition = _executer.MyTransform.position;
        _validPositionExist = true;
        return Target.GetPoint();
    }

    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        int aiWeight = 0;

        // The weight starts at -1 and gains 1 for each condition: _executer.IsBack(_target),
        // health under each threshold, and a usable push cell. Example: health 0.2, a usable cell
        // and IsBack true give 3, clamped to 2.
        aiWeight -= 1;
        if (_executer.IsBack(_target))
        {
            aiWeight += 1;
        }

        float percentageHealth = _executer.MyLifeModule.GetPercentage();
        if (percentageHealth < this.m_thresold_01)
        {
            aiWeight += 1;
        }
        if (percentageHealth < this.m_thresold_02)
        {
            aiWeight += 1;
        }

        Vector3 orientationVector = (_executer.transform.position - _target.transform.position);
        Vector3 normalFromTargetToExecuter = orientationVector.normalized;
        // Heading from the target toward the executer; cells 1 to cellsToPush along it are probed
        // from the target's hex.
        Quaternion lookRotation = Quaternion.LookRotation(normalFromTargetToExecuter);
        
        // The AI reads push length at the executer's skill level, or at level 0 when the executer
        // has no data.
        int skillLevel = (_executer.HasData()) ? _executer.Data.GetSkillLevel(_activeSkill.ID()) : 0;
        var actionItemControllerAI = _activeSkill.GetAcion(skillLevel);
        int cellsToPush = (int)actionItemControllerAI.value;

        bool validTargetPoint = false;
        for (int i = 0; i < cellsToPush; i++)
        {
            HexCoord calculatedPoint = GFFGrid.GetHexForwardPoint(lookRotation.eulerAngles.y,
                                                                  _target.GetPoint(), 0, i+1);
            if (CombatManager.Instance.Grid.IsInsideGrid(calculatedPoint))
            {
                GFFGridCell gffGridCell = CombatManager.Instance.Grid.GetCell(calculatedPoint);
                // The first in-grid cell whose type is not NONE counts, unless it holds a skill
                // trap owned by another fighter, in which case the next cell is tried.
                if (gffGridCell.celltype != GFFGridCell.CellTypes.NONE)
                {
                    if (gffGridCell.AssignedTrap is SkillTrapController skillTrap
                        && skillTrap && skillTrap.Executer != _executer)
                    {
                        continue;
                    }
                    validTargetPoint = true;
                    break;
                }
            }
        }

        if (validTargetPoint)
        {
            aiWeight += 1;
        }

        // Only the upper bound applies; the lowest reachable value is -1.
        aiWeight = Mathf.Clamp(aiWeight, int.MinValue, 2);
        return aiWeight;
    }
}
