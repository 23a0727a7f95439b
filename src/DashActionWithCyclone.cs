/*
 * A dash skill that damages and pushes the enemies it sweeps past. While the dash runs, Update
 * looks up the cells on either side of the executer each frame and hits each fighter found there
 * once, recording it in a list that is cleared when the action starts. If endWhenMovementEnds is
 * set, a ground-hit animation event also strikes every adjacent enemy not yet hit, then the
 * executer returns to position.
 */
using DG.Tweening;
using Settworks.Hexagons;
using UnityEngine;
using UnityEngine.UI;

public class DashActionWithCyclone : DashAction
{
    public float damageMultiplier = 1f;
    public int pushedCells = 1;
    public float distanceHitCheck = 1f;
    public bool endWhenMovementEnds;
    [SerializeField] private TeleportAction m_teleportAction;
    /// <summary>
    /// Fighters already hit during the current dash, shared by Update and HitAction so that neither
    /// strikes the same fighter twice.
    /// </summary>
    private readonly System.Collections.Generic.List<AbstractFighter> enemiedPushed = new System.Collections.Generic.List<AbstractFighter>();
    private readonly System.Collections.Generic.List<GFFGridCell> targetsGridCell = new System.Collections.Generic.List<GFFGridCell>();

    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);

        enemiedPushed.Clear();
        // Without this flag no landing hit is registered, so only the side sweep in Update deals
        // damage.
        if(endWhenMovementEnds == true)
        {
            Executer.GetComponent<AnimationNotifier>().RegistreHitGroundCallback(() =>
            {
                // Unity's overloaded == reports a destroyed component as null, so an animation
                // event arriving after this skill was destroyed is ignored.
                if (this == null)
                    return;
                HitAction();
            });
        }
    }

    private void HitAction()
    {
        Executer.MyCombatStatistics.attacksDone++;
        HexCoord _position = Executer.GetPoint();
        foreach (HexCoord hex in _position.Neighbors())
        {
            GFFGrid grid = CombatManager.Instance.Grid;

            if (grid.IsInsideGrid(hex))
            {
                GFFGridCell cell = grid.GetCell(hex);
                AbstractFighter target = cell.GetFighterIfAny(!Executer.IsPlayer, null, true);

                if (target == null)
                    continue;

                if (enemiedPushed.Contains(target))
                    continue;
                        
                AbstractFighter.AttackResult attackResult = Executer.fightingState.GenerateAttackResult(Executer, target, 1, AttackTypes.SKILL);
                attackResult.pushedCells = pushedCells;
                // Passed by ref so the result table can adjust the result, including the
                // pushedCells set just above, before damage is applied.
                Executer.CheckAttackResultTable(ref attackResult);

                target.ApplyDamage(Executer, attackResult.attackType, attackResult.damage * Action.value, false, true, AbstractFighter.HIT_ANIMATIONS.Front);
            }
        } 
        ReturnToPosition();
    }

    protected override void Update()
    {
        base.Update();

        if(HasFinished()==false)
        {
            HexCoord _position = Executer.GetPoint();
            // Rebuilt every frame, so only the cells beside the executer's current position are
            // checked.
            targetsGridCell.Clear();

            {
                // Cells are looked up from points offset by distanceHitCheck along Vector3.right
                // and Vector3.left of the executer.
                GFFGridCell gridCellHit = CombatManager.Instance.Grid.GetCell(Executer.GetPoint(Vector3.right * distanceHitCheck));
                GFFGridCell gridCellRight = CombatManager.Instance.Grid.GetCell(Executer.GetPoint(Vector3.left * distanceHitCheck));
                if (gridCellHit != null)
                {
                    targetsGridCell.Add(gridCellHit);
                }
                // When both offsets fall in the same cell, that cell is added only once.
                if (gridCellRight != null && gridCellRight != gridCellHit)
                {
                    targetsGridCell.Add(gridCellRight);
                }
            }


            for (int i = 0; i < targetsGridCell.Count; i++)
            {
                AbstractFighter target = targetsGridCell[i].GetFighterIfAny(!Executer.IsPlayer, null, false);

                if (target == null || enemiedPushed.Contains(target)==true)
                    continue;

                // The fighter is recorded before the interrupt check, so a fighter that cannot be
                // interrupted is not checked again on later frames.
                enemiedPushed.Add(target);

                // This leaves Update entirely, so any remaining cell in the list waits until the
                // next frame.
                if (target.CanBeInterrupted() == false) return;

                AbstractFighter.AttackResult attackResult = Executer.fightingState.GenerateAttackResult(Executer, target, 1, AttackTypes.SKILL);
                attackResult.pushedCells = pushedCells;
                Executer.CheckAttackResultTable(ref attackResult);

                target.ApplyDamage(Executer, attackResult.attackType, attackResult.damage * Action.value, false, true, AbstractFighter.HIT_ANIMATIONS.Front);
                target.Fx.OnHitBlocked(false);
            }
        }
    }
    /// <summary>
    /// Hits taken while the dash can't be interrupted never reach the base handling.
    /// </summary>
    protected override void Executer_OnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
    {
        if (CanBeInterrupted())
        {
            base.Executer_OnAttackReceived(_other, _attackType, _totalDamage);
        }
    }

    /// <summary>
    /// AI placement is delegated to the referenced teleport action's position logic.
    /// </summary>
    public override Vector3 GetAISkillPositionForFloorSkills(AbstractFighter executer, AbstractFighter target, AbstractFighter triggerTarget, ActiveSkillSO skill, SkillAIEvaluationTrigger trigger, out string error)
    {
        Vector3 dest = m_teleportAction.GetAISkillPositionForFloorSkills(executer, target, triggerTarget, skill, trigger, out error);
        return dest;
    }
}
