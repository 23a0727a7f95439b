/*
 * Extends a stat boost with two helpers: a condition-resistance action cloned from a configured
 * template and run alongside the boost, and a surrounded-check addon consulted when the AI scores
 * the skill. InitializeAction instantiates and initializes the clone, StartExecutingAction starts
 * it with the same callback, EndAction ends it before the base ends, and RemoveAction destroys its
 * GameObject. The AI score starts from the base evaluation. When the executer is surrounded, that
 * score is graded by how many hazardous cells lie within two hexes of it, with nearer ones
 * weighing more.
 */
using Settworks.Hexagons;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Passive action that causes the targets to not be thrown back by area damages by blocks.
/// </summary>
public partial class CantBePushedAction : StatsBoostAction
{
    public DamageConditionResistancePassiveAction conditionsResistanceAction;
    public SurroundedAIAddon surroundedAddonHelper;
    /// <summary>
    /// Per-action copy of the template above; owned by this action and destroyed in RemoveAction.
    /// </summary>
    private DamageConditionResistancePassiveAction conditionsResistanceActionInstance;

    /// <summary>
    /// Search radius for hazards, and also the numerator of the distance weight.
    /// </summary>
    private static int RADIUS = 2;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void InitializeAction(ActionController.SerializableAction _action, int level, AbstractFighter _executer, AbstractFighter _target, Vector3 _targetPosition = default(Vector3))
    {
        base.InitializeAction(_action, level, _executer, _target, _targetPosition);
        // Instantiate clones the template so each action gets its own instance; InitializeAction
        // must run before StartExecutingAction for the clone to exist.
        conditionsResistanceActionInstance = Instantiate(conditionsResistanceAction);
        conditionsResistanceActionInstance.InitializeAction(_action, level, _executer, _target, _targetPosition);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);
        if(conditionsResistanceActionInstance != null)
        {
            conditionsResistanceActionInstance.StartExecutingAction(_callback);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void EndAction()
    {
        // The helper is ended before the base ends this action.
        if (conditionsResistanceActionInstance != null)
        {
            conditionsResistanceActionInstance.End();
        }
        base.EndAction();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void RemoveAction(bool _manual = false, bool _destroyAuto = true)
    {
        if (conditionsResistanceActionInstance != null)
        {
            Destroy(conditionsResistanceActionInstance.gameObject);
        }
        // Forwards fixed arguments (false, true) instead of the ones received.
        base.RemoveAction(false, true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        int evaluation;

        evaluation = base.EvaluateWeightForAI(_executer, _target, _triggerTarget, _position, _activeSkill, _trigger);
        // A negative base score is returned unchanged.
        if(evaluation >= 0)
        {
            int surroundedEvaluation = surroundedAddonHelper.EvaluateAddon(_executer, _target, _position);
            if (surroundedEvaluation == 0)
            {
                evaluation = int.MinValue + 1; // If not surrounded at all, is not necessary to this skill
            }
            else
            {
                GFFGrid grid = CombatManager.Instance.Grid;
                // Weigh the dangerous cells around (traps or cells where a fighter can't stay), closer ones count more
                IEnumerable<HexCoord> neighbors = HexKit.WithinRange(_executer.GetPoint(), RADIUS, false);
                int danger = 0;
                foreach (HexCoord neighbor in neighbors)
                {
                    if (!grid.IsInsideGrid(neighbor))
                    {
                        // Any cell in range lying outside the grid makes the whole evaluation 0 at
                        // once, skipping the danger grading.
                        return 0;
                    }
                    GFFGridCell cell = grid.GetCell(neighbor);
                    if (cell != null)
                    {
                        if (cell.IsATrap() || !cell.CanStay)
                        {
                            int distance = HexCoord.Distance(neighbor, _executer.GetPoint());
                            // The executer's own cell (distance 0) is skipped, which also avoids
                            // dividing by zero.
                            if (distance > 0)
                            {
                                // Integer division: with RADIUS 2, an adjacent hazard adds 2 and
                                // one two cells away adds 1.
                                danger += RADIUS / distance;
                            }
                        }
                    }
                }
                // Example: one adjacent trap and one trap two cells away give danger 3, which
                // scores 1; a fourth point of danger raises the score to 2.
                if (danger == 0)
                {
                    evaluation = int.MinValue + 1;
                }
                else if (danger <= 3)
                {
                    evaluation = 1;
                }
                else
                {
                    evaluation = 2;
                }
            }
        }
        return evaluation;
    }
}
