/*
 * Lets the executer dodge traps while the action runs: starting sets its DodgeTrap flag and
 * subscribes to TrapDodged, and ending clears both. Each dodge shows the skill's icon with
 * localized dodge text over the target. EvaluateWeightForAI scores the skill from the hazards
 * around the executer and rules it out while the target already has a counting-down
 * DodgeTrapAction.
 */
using DG.Tweening;
using UnityEngine;
using Settworks.Hexagons;

public class DodgeTrapAction : StatsBoostAction
{
    /// <summary>
    /// Number of rings around the executer scanned for hazards by the AI weighting.
    /// </summary>
    [SerializeField] private int m_aiRadiusCheck = 1;

    public override void StartExecutingAction(System.Action _callback = null)
    {
        base.StartExecutingAction(_callback);

        Executer.DodgeTrap = true;
        // Removed in EndAction, so handlers do not pile up across uses.
        Executer.TrapDodged += OnTrapDodged;
    }

    protected override void EndAction()
    {
        base.EndAction();

        Executer.DodgeTrap = false;
        Executer.TrapDodged -= OnTrapDodged;
    }

    private void OnTrapDodged()
    {
        var currentActiveSkill = GetContextEntry<ActiveSkillSO>("Skill");

        var feedbackText = RebornLocalization.Get("_DODGE");

        GFFLabelManager.Instance.ShowIcon(Target.transform, currentActiveSkill.spriteIcon, feedbackText);
    }

    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        int retVal = int.MinValue;

        bool avoid = false;
        var otherActions = CombatManager.Instance.SkillsManager.GetAllActiveSkills(_target, _activeSkill);
        if (otherActions != null && otherActions.Count > 0)
        {
            foreach (ActionController item in otherActions)
            {
                DodgeTrapAction dodgeTrapAction = item as DodgeTrapAction;
                // A copy with turns remaining makes this one pointless, so it gets the lowest
                // weight.
                if (dodgeTrapAction != null && dodgeTrapAction.turnsCounter > 0)
                {
                    retVal = int.MinValue;
                    avoid = true;
                    break;
                }
            }
        }

        if (avoid)
        {
            return retVal;
        }

        int trapsAroundCounter = 0;
        SkillTrapController plantedTrap;

        for (int i = 1; i <= m_aiRadiusCheck; i++)
        {
            var tiles = HexKit.Ring(_executer.GetPoint(), i, 0);

            foreach (var tile in tiles)
            {
                if (!CombatManager.Instance.Grid.IsInsideGrid(tile))
                {
                    continue;
                }

                var cell = CombatManager.Instance.Grid.GetCell(tile);
                // Plain traps and walls always count; hidden traps are checked below only when not
                // already counted here.
                if (cell.IsATrap() || cell.celltype == GFFGridCell.CellTypes.WALL)
                {
                    // This position is worse for being occupied
                    trapsAroundCounter++;
                }
                else if (cell.IsAHidingTrap)
                {
                    plantedTrap = cell.AssignedTrap as SkillTrapController;
                    // Hidden traps count only once detected.
                    if (plantedTrap != null && plantedTrap.TrapHasBeenDetected)
                    {
                        trapsAroundCounter++;
                    }
                }
            }
        }

        // More than 3 hazards scores 2, one to three score 1; zero keeps int.MinValue.
        if (trapsAroundCounter > 3)
        {
            // For example, two walls and one detected hidden trap give 3, weight 1; a fourth
            // hazard raises it to 2.
            retVal = 2;
        }
        else if (trapsAroundCounter >= 1)
        {
            retVal = 1;
        }

        return retVal;
    }
}
