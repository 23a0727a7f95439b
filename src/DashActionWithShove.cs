/*
 * Extends a dash so that, each frame while the action runs, opposing fighters found in the cells
 * just right and left of the dasher are damaged once and shoved away, or knocked to the ground
 * when no push cell is available. When endWhenMovementEnds is set, the ground-hit animation event
 * starts a delayed end. Ending turns the dasher toward the nearest enemy. AI floor positioning is
 * handed to a separate teleport action.
 */
using System;
using System.Collections;
using Settworks.Hexagons;
using UnityEngine;

public class DashActionWithShove : DashAction
{
    /// <summary>
    /// Copied into every generated attack result; any value above zero makes the hit push or ground
    /// the victim.
    /// </summary>
    public int pushedCells = 1;
    /// <summary>
    /// World-space offset along Vector3.right and Vector3.left from the dasher, used to find the
    /// two side cells checked each frame.
    /// </summary>
    public float distanceHitCheck = 1f;
    public bool endWhenMovementEnds;
    /// <summary>
    /// Seconds waited after the ground-hit event before the action is ended.
    /// </summary>
    [SerializeField] private float m_endActionDelay;
    [SerializeField] private TeleportAction m_teleportAction;
    /// <summary>
    /// Handle of the pending DelayedEndAction; null when none is running.
    /// </summary>
    private Coroutine m_coroutine;
    /// <summary>
    /// Fighters already hit during this execution, so each is damaged at most once per dash;
    /// cleared on every start.
    /// </summary>
    private readonly System.Collections.Generic.List<AbstractFighter> enemiedPushed = new System.Collections.Generic.List<AbstractFighter>();
    private readonly System.Collections.Generic.List<GFFGridCell> targetsGridCell = new System.Collections.Generic.List<GFFGridCell>();

    public override void StartExecutingAction(Action _callback)
    {
        base.StartExecutingAction(_callback);
        enemiedPushed.Clear();
        if (endWhenMovementEnds)
        {
            // The callback can fire after this component is destroyed, and Unity's overloaded ==
            // reports a destroyed object as null, hence the check.
            Executer.GetComponent<AnimationNotifier>().RegistreHitGroundCallback(() =>
            {
                if (this == null)
                {
                    return;
                }

                m_coroutine = StartCoroutine(DelayedEndAction());
            });
        }
    }

    private System.Collections.IEnumerator DelayedEndAction()
    {
        yield return new WaitForSeconds(m_endActionDelay);
        // The action may already have ended by another path, so this avoids ending it twice.
        if (!HasFinished())
        {
            EndAction();
        }
        m_coroutine = null;
    }

    protected override void EndAction()
    {
        if (!HasFinished())
        {
            // Stops a delayed end that has not fired yet so it cannot run after this end.
            if (m_coroutine != null)
            {
                StopCoroutine(m_coroutine);
            }
            // Faces the nearest enemy's cell, or falls back to the dasher's own point when no
            // enemy is found.
            AbstractFighter validTargetIfCurrentTargetIsDead = CombatManager.Instance.Grid.GetNearestEnemy(Executer);
            HexCoord point;
            if (validTargetIfCurrentTargetIsDead != null)
            {
                point = validTargetIfCurrentTargetIsDead.GetPoint();
            }
            else
            {
                point = Executer.GetPoint();
            }
            Executer.FighterMovementRotation.LookAtPoint(point.Position3D());
        }
        // The base end always runs, even when the action had already finished; only the stopping
        // and turning are guarded.
        base.EndAction();
    }

    private void HitAction()
    {
        Executer.MyCombatStatistics.attacksDone++;
        // Only an adjacent target (distance 1 from validTargetPoint) is hit; otherwise the dasher
        // simply returns.
        int distance = HexCoord.Distance(validTargetPoint, Target.GetPoint());
        if (distance == 1)
        {
            if (this == null)
            {
                return;
            }

            AbstractFighter.AttackResult randomAttack = Executer.fightingState.GenerateAttackResult(Executer, Target, 1, AttackTypes.SKILL);
            randomAttack.pushedCells = pushedCells;
            Executer.CheckAttackResultTable(ref randomAttack);
            Target.ApplyDamage(Executer, randomAttack.attackType, randomAttack.damage * Action.value, false, true, Target.GetHitAnimation(randomAttack), DamageTypes.NONE);
            if (randomAttack.pushedCells > 0)
            {
                Target.ChangeStateToPush(randomAttack);
                // The handler below removes this subscription once the push is over.
                Target.Fsm.OnStateChange += Target_Fsm_OnStateChange;
            }
        }
        ReturnToPosition();
    }

    protected override void Update()
    {
        base.Update();
        if (HasFinished())
        {
            return;
        }

        // The list is rebuilt every frame from the dasher's current position.
        targetsGridCell.Clear();
        GFFGridCell cellRightOfCurrent = CombatManager.Instance.Grid.GetCell(Executer.GetPoint(Vector3.right * distanceHitCheck));
        GFFGridCell cellLeftOfCurrent = CombatManager.Instance.Grid.GetCell(Executer.GetPoint(Vector3.left * distanceHitCheck));
        if (cellRightOfCurrent != null)
        {
            targetsGridCell.Add(cellRightOfCurrent);
        }
        // When both offsets fall in the same cell, that cell is listed once.
        if (cellLeftOfCurrent != null && cellLeftOfCurrent != cellRightOfCurrent)
        {
            targetsGridCell.Add(cellLeftOfCurrent);
        }
        for (int i2 = 0; i2 < targetsGridCell.Count; i2++)
        {
            AbstractFighter targetEnemy = targetsGridCell[i2].GetFighterIfAny(!Executer.IsPlayer);
            if (targetEnemy == null || enemiedPushed.Contains(targetEnemy))
            {
                continue;
            }

            // The fighter is recorded before the interrupt check, so an uninterruptible fighter is
            // not retried later; the return also skips the remaining cell for this frame.
            enemiedPushed.Add(targetEnemy);
            if (!targetEnemy.CanBeInterrupted())
            {
                return;
            }

            AbstractFighter.AttackResult seDacureAttackFacil = Executer.fightingState.GenerateAttackResult(Executer, targetEnemy, 1, AttackTypes.SKILL);
            seDacureAttackFacil.pushedCells = pushedCells;
            Executer.CheckAttackResultTable(ref seDacureAttackFacil);
            targetEnemy.ApplyDamage(Executer, seDacureAttackFacil.attackType, seDacureAttackFacil.damage * Action.value, false, true, targetEnemy.GetHitAnimation(seDacureAttackFacil), DamageTypes.NONE);
            targetEnemy.Fx.OnHitBlocked(false);
            if (seDacureAttackFacil.pushedCells > 0)
            {
                // If the computed push point equals the victim's current point, there is no room
                // to push, so the victim is grounded instead.
                HexCoord pushPoint = targetEnemy.MyGrid.GetValidTargetPointInStraightOrPerpendicularLine(targetEnemy.GetPoint(), Executer, targetEnemy.GetPoint(), seDacureAttackFacil.pushedCells, 60f);
                if (pushPoint == targetEnemy.GetPoint())
                {
                    targetEnemy.ChangeStatusToGround();
                }
                else
                {
                    targetEnemy.ChangeStateToPush(seDacureAttackFacil, 60f);
                }
            }
        }
    }

    /// <summary>
    /// Unsubscribes from a pushed fighter when it leaves PushedState, or when it goes from
    /// EndStepState to IdleState; the fighter is taken from the old state's owner.
    /// </summary>
    private void Target_Fsm_OnStateChange(FSM.FSMState _oldState, FSM.FSMState _newState)
    {
        if (_oldState.GetType() == typeof(AbstractFighter.PushedState))
        {
            AbstractFighter newState = _oldState.owner as AbstractFighter;
            newState.Fsm.OnStateChange -= Target_Fsm_OnStateChange;
        }
        else if (_oldState.GetType() == typeof(AbstractFighter.EndStepState))
        {
            if (_newState.GetType() == typeof(AbstractFighter.IdleState))
            {
                AbstractFighter other = _oldState.owner as AbstractFighter;
                other.Fsm.OnStateChange -= Target_Fsm_OnStateChange;
            }
        }
    }

    /// <summary>
    /// AI placement for this skill is delegated to the serialized teleport action.
    /// </summary>
    public override Vector3 GetAISkillPositionForFloorSkills(AbstractFighter executer, AbstractFighter target, AbstractFighter triggerTarget, ActiveSkillSO skill, SkillAIEvaluationTrigger trigger, out string error)
    {
        return m_teleportAction.GetAISkillPositionForFloorSkills(executer, target, triggerTarget, skill, trigger, out error);
    }
}
