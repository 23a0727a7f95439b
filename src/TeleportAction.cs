/*
 * Teleport skill built on the jump action. It rejects a target equal to the executer's own cell,
 * and it turns the executer to face the nearest enemy when the action ends. For the AI,
 * GetAISkillPositionForFloorSkills first decides whether the executer must flee, based on whose
 * step it is and whether the nearest enemy could reach it. It then picks a flee cell, or a free
 * cell behind an enemy, or a cell from the AI's own target search. Refusals are reported through
 * the out _error string, and a position is returned alongside.
 */
using System.Runtime.CompilerServices;
using Settworks.Hexagons;
using UnityEngine;

public class TeleportAction : JumpBaseAction
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string DoErrorsCheckBeforeApply()
    {
        string error = base.DoErrorsCheckBeforeApply();

        if (string.IsNullOrEmpty(error))
        {
            // A teleport onto the executer's current cell is reported with the
            // NO_SPACE_TO_JUMP_ERROR text.
            if (Executer.GetPoint() == validTargetPoint)
                error = RebornLocalization.Get("NO_SPACE_TO_JUMP_ERROR");
        }

        return error;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void EndAction()
    {
        // Facing is adjusted only while the action has not yet finished; with no enemy found, the
        // executer looks at its own cell.
        if (!HasFinished())
        {
            HexCoord point = default(HexCoord);
            AbstractFighter nearestEnemy = CombatManager.Instance.Grid.GetNearestEnemy(Executer, null);
            if (nearestEnemy != null)
                point = nearestEnemy.GetPoint();
            else
                point = Executer.GetPoint();

            Executer.FighterMovementRotation.LookAtPoint(point.Position3D(), true, null);
        }

        base.EndAction();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        HexCoord point = HexCoord.AtPosition(_position);
        // The AI weight is a neutral 0 for any other cell, and int.MinValue when the position maps
        // to the executer's own cell.
        if (point == _executer.GetPoint())
            return int.MinValue;

        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override Vector3 GetAISkillPositionForFloorSkills(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, ActiveSkillSO _skill, SkillAIEvaluationTrigger _trigger, out string _error)
    {
        Vector3 position = Vector3.zero;

        TurnsManager turnsManager = CombatManager.Instance.TurnsManager;
        GFFGrid grid = CombatManager.Instance.Grid;

        //Check if even needing to move
        bool needToFlee = false;
        AbstractFighter[] enemies = CombatManager.Instance.GetFighters(!_executer.IsPlayer);
        _error = null;

        // Attack points are read once and used twice: for the own-turn flee decision and to refuse
        // the non-flee jump.
        int attackPoints = _executer.GetConsumableStatPoints(StatType.ATTACK_POINTS);
        if (_executer.IsMyTurn())
        {
            // On its own turn in the flee state, it flees only when the flee table's
            // distanceToEnemy is 0 or less; in any other state it flees whenever it has no attack
            // points.
            if (_executer.Fsm.GetCurrentState() == _executer.fleeState)
                needToFlee = _executer.MyAI.fleeWeightsTable.distanceToEnemy <= 0;
            else
                if (attackPoints == 0)
                needToFlee = true;
        }
        else if (turnsManager.StepTarget.IsPlayer != _executer.IsPlayer)
        {
            // On an opposing side's step, the nearest enemy's best move is simulated with its
            // movement points, then the executer is checked against that enemy's attack range from
            // the reached cell.
            AbstractFighter nearEnemy = CombatManager.Instance.Grid.GetNearestEnemy(_executer, null);
            if (nearEnemy != null)
            {
                int enemyMovementPoints = (int)nearEnemy.GetStatValue(StatType.MOVEMENT_POINTS);
                int bestEnemyWalkCost = (int)nearEnemy.GetStatValue(StatType.NEAR_ENEMY_MOVEMENT_COST);
                int enemyAttackRange = (int)nearEnemy.GetStatValue(StatType.ATTACK_RANGE);

                HexCoord bestEnemyPoint = default(HexCoord);
                AbstractFighter notUsed = null;
                bool alsoNotUsed = false;
                // Only bestEnemyPoint is used from this call; the other two ref outputs are
                // discarded.
                nearEnemy.MyAI.GetTargetCell(enemyMovementPoints, bestEnemyWalkCost, false, false, ref bestEnemyPoint, ref notUsed, ref alsoNotUsed, null);

                AbstractFighter[] enemiesWhoCanReach = CombatManager.Instance.Grid.InAttackRange(bestEnemyPoint, enemyAttackRange, nearEnemy.IsPlayer, false, null);

                // Flee in case the enemy can reach us
                for (int i = 0; i < enemiesWhoCanReach.Length; i++)
                {
                    if (enemiesWhoCanReach[i] == _executer)
                    {
                        needToFlee = true;
                        break;
                    }
                }
            }

            // With no reachable threat, or no nearest enemy at all, the skill is refused and
            // Vector3.zero is returned.
            if (!needToFlee)
            {
                _error = "No enemy can reach this _executer, no need to use tis skill to flee.";
                return position;
            }
        }
        else
        {
            // Remaining case: an allied side's step that is not the executer's turn.
            if (!_executer.IsMyTurn() && turnsManager.StepTarget.IsPlayer == _executer.IsPlayer)
            {
                _error = "We don't want to use Teleport skill in an ally turn";
                return position;
            }
        }

        int skillLevel = _executer.HasData() ? _executer.Data.GetSkillLevel(_skill.ID(), false, false) : 0;
        // The search radius is the skill's area at the executer's level minus one, so area 4 gives
        // 3; fighters without Data use level 0.
        int area = (int)_skill.GetArea(skillLevel) - 1;

        //Jump to flee
        if (needToFlee)
        {
            HexCoord bestPoint = default(HexCoord);
            AbstractFighter enemyWithPriority = null;
            bool poiintFoundInSafeDistance = false;

            bool found = _executer.MyAI.GetTargetCell(area, 1, true, true, ref bestPoint, ref enemyWithPriority, ref poiintFoundInSafeDistance, null);

            // When no cell is found the error is set, but the default bestPoint is still converted
            // and becomes the position.
            if (!found)
                _error = "No cell found when flee";

            position = bestPoint.Position3D();
        }
        else
        {
            // Jump to other position (we can't jump to attack) I know this is weird :D
            if (attackPoints == 0)
            {
                _error = "Conditions aren't good to do a flee, but the executer doesn't have attack points, Teleport shouldn't be used.";
                return position;
            }

            // we do jump to back enemies
            bool backPositionFound = false;
            for (int i = 0; i < enemies.Length; i++)
            {
                AbstractFighter enemy = enemies[i];

                // The cell one step behind the enemy, taken 180 degrees from its forward
                // direction.
                HexCoord directionHex = GFFGrid.GetHexForwardPoint(enemy.transform, enemy.GetPoint(), 180f, 1.0f);

                if (!grid.IsInsideGrid(directionHex))
                    continue;

                GFFGridCell cell = grid.GetCell(directionHex);

                // Only accessible NORMAL cells qualify; the first enemy in list order with such a
                // cell within the radius wins.
                if (!cell.IsAccessible(null) || cell.celltype != GFFGridCell.CellTypes.NORMAL)
                    continue;

                int distToExecuter = HexCoord.Distance(directionHex, _executer.GetPoint());
                if (distToExecuter > area)
                    continue;

                position = directionHex.Position3D();
                backPositionFound = true;
                break;
            }

            if (!backPositionFound)
            {
                HexCoord jumpPosition = default(HexCoord);
                AbstractFighter nearestEnemy = null;
                bool hasNearestEnemy = false;
                int movementPoints = _executer.GetConsumableStatPoints(StatType.MOVEMENT_POINTS);
                // Fallback: the AI's own target search, limited by the area and the executer's
                // movement points.
                bool poiintFound = _executer.MyAI.GetTargetCell(area, movementPoints, false, false, ref jumpPosition, ref nearestEnemy, ref hasNearestEnemy, null);

                if (!poiintFound)
                {
                    _error = string.Format("No cell found to jump when backPositionFound:{0}", backPositionFound);
                }
                else
                {
                    int attackRange = (int)_executer.GetStatValue(StatType.ATTACK_RANGE);
                    AbstractFighter[] nearEnemies = CombatManager.Instance.Grid.InAttackRange(jumpPosition, attackRange, _executer.IsPlayer, false, null);

                    // If an enemy is already in attack range from that cell the jump is refused;
                    // otherwise the cell becomes the destination.
                    if (nearEnemies != null && nearEnemies.Length > 0)
                        _error = string.Format("No need to use this skills because i can reach an enemy by walk");
                    else
                        position = jumpPosition.Position3D();
                }
            }
        }

        // Example: a destination one hex away gives distance 1 < 2, so the skill is discarded with
        // an error; the same position is returned either way, so only _error tells the two
        // outcomes apart.
        int distToJump = HexCoord.Distance(_executer.GetPoint(), HexCoord.AtPosition(position));
        if (distToJump < 2)
        {
            _error = string.Format("Discarting this skill because the position is very near");
            return position;
        }
        return position;
    }
}
