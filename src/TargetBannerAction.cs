/*
 * Places a banner on a hex and makes every fighter of the opposing side treat the banner's fighter
 * as a priority enemy until the action ends. StartExecutingAction creates the banner, sets those
 * priorities and subscribes to several events. The executer's kill, the banner's destruction, the
 * last round ending, or a same-side banner action being applied can each end the action. EndAction
 * clears the priorities and destroys the banner, and OnDestroy unsubscribes. For AI use,
 * GetAISkillPositionForFloorSkills picks a cell and EvaluateWeightForAI scores one, both through
 * GetPositionWeight or a reactive branch for enemies that start moving.
 */
using System;
using Settworks.Hexagons;
using UnityEngine;

public class TargetBannerAction : ActionController
{
    /// <summary>
    /// Spawned by InstantiateBanner; the AI methods also read the boost area from this prefab.
    /// </summary>
    [Header("Prefabs")] [SerializeField] private TargetBanner m_targetBannerPrefab;

    private TargetBanner m_targetBannerInstance;
    /// <summary>
    /// Set only when this action's own banner reports destruction, so EndAction does not destroy an
    /// object that is already gone.
    /// </summary>
    private bool m_destroyBecauseOfAttack;

    /// <summary>
    /// Weight table passed to the moving enemy's GetTargetCell when a flee cell is searched for in
    /// avoid-attack mode.
    /// </summary>
    [Header("Generic AI Parameters")]
    [SerializeField]
    private AIWeightsTableSO m_fleeWeightTable;

    /// <summary>
    /// Sentinel for "no position"; EvaluateWeightForAI compares against it exactly and returns
    /// int.MinValue.
    /// </summary>
    private static readonly Vector3 AI_INVALID_POSITION = new Vector3(-999f, -999f, -999f);


    #region Unity Functions

    /// <summary>
    /// Static events are unsubscribed unconditionally; handlers on the executer and the combat
    /// manager instance are removed only when those objects still exist.
    /// </summary>
    private void OnDestroy()
    {
        TargetBanner.Destroyed -= BannerDestroyed;

        if (Executer != null)
        {
            Executer.MyLifeModule.OnKill -= MyLifeModuleOnOnKill;
        }
        CombatManager.OnCombatStarted -= CombatManager_CombatStarted;
        if (CombatManager.Instance != null)
        {
            CombatManager.Instance.OnLastDeathState -= OnOnLastDeathState;
            CombatManager.Instance.SkillsManager.OnSkillApplied -= CombatManager_Instance_SkillsManager_OnSkillApplied;
        }
    }

    #endregion

    #region Action
    public override void StartExecutingAction(Action callback = null)
    {
        base.StartExecutingAction(callback);

        // The banner must exist before priorities are set, because SetPriorityTargetOnEnemies
        // reads its Fighter.
        var bannerInstance = InstantiateBanner();

        SetPriorityTargetOnEnemies(bannerInstance);
        PlayActionAnim(false);

        Executer.MyLifeModule.OnKill += MyLifeModuleOnOnKill;

        TargetBanner.Destroyed += BannerDestroyed;
        CombatManager.OnCombatStarted += CombatManager_CombatStarted;
        CombatManager.Instance.OnLastDeathState += OnOnLastDeathState;
        CombatManager.Instance.SkillsManager.OnSkillApplied += CombatManager_Instance_SkillsManager_OnSkillApplied;
    }

    protected override void EndAction()
    {
        base.EndAction();

        // Removes the priority that SetPriorityTargetOnEnemies added, from every fighter on the
        // side opposite the executer.
        if (m_targetBannerInstance != null)
        {
            foreach (var fighter in CombatManager.Instance.GetFighters(!Executer.IsPlayer))
            {
                fighter.MyAI.RemoveEnemyPriority(m_targetBannerInstance.Fighter);
            }

            if (!m_destroyBecauseOfAttack)
            {
                Destroy(m_targetBannerInstance.gameObject);
            }
        }
    }

    public override string DoErrorsCheckBeforeApply()
    {
        string error = null;

        // Returns a localized error when the cell is occupied by a fighter of the opposing side
        // flag or holds a banner-tracked object; null means the position is accepted.
        var hexPosition = HexCoord.AtPosition(TargetPosition);
        var targetCell = CombatManager.Instance.Grid.GetCell(hexPosition);
        var targetCellIsInvalid = targetCell.OccupiedBy(!Executer.IsPlayer);
        var anythingOtherThanTerrainOnCell = TargetBanner.IsPositionOccupied(hexPosition);
        var positionIsOccupied = targetCellIsInvalid || anythingOtherThanTerrainOnCell;

        if (positionIsOccupied)
        {
            error = RebornLocalization.Get("SKILL_POSITION_ERROR");
        }

        return error;
    }

    #endregion

    #region Logic

    /// <summary>
    /// Runs once when the action starts and again whenever a combat starts.
    /// </summary>
    private void SetPriorityTargetOnEnemies(TargetBanner targetBanner)
    {
        foreach (var fighter in CombatManager.Instance.GetFighters(!Executer.IsPlayer))
        {
            fighter.MyAI.SetPriorityEnemy(targetBanner.Fighter, true);
        }
    }

    #endregion

    #region AI

    /// <summary>
    /// Has two modes: a reactive placement when an enemy begins moving toward weak allies,
    /// otherwise a scan of every grid cell for the best GetPositionWeight.
    /// </summary>
    public override Vector3 GetAISkillPositionForFloorSkills(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, ActiveSkillSO _skill, SkillAIEvaluationTrigger _trigger, out string _error)
    {
        _error = null;

        var position = AI_INVALID_POSITION;
        bool avoidAttackMode = false;

        if (_trigger == SkillAIEvaluationTrigger.OnEnemyMovementStarted && _triggerTarget!= null)
        {
            bool targetIsEnemy = _triggerTarget.IsPlayer != _executer.IsPlayer;
            if (targetIsEnemy)
            {
                var movementController = _triggerTarget.movingState.MovingActionController as MovementActionController;
                if (movementController != null && !movementController.HasFinished())
                {
                    position = movementController.TargetHextPoint.Position3D();
                    // The moving enemy's attack range is measured from its move destination to
                    // find which of the executer's allies it could reach.
                    var movementRangeAfterMove = (int) _triggerTarget.GetStatValue(StatType.ATTACK_RANGE);

                    var fighters = CombatManager.Instance.Grid.InAttackRange(movementController.TargetHextPoint, movementRangeAfterMove, !_executer.IsPlayer);
                    // An ally counts as at risk below a quarter of its life, for example 0.2.
                    var friendsAtRisk = fighters != null && Array.Exists(fighters, ally => ally.MyLifeModule.GetPercentage() < 0.25F);

                    if (friendsAtRisk)
                    {
                        avoidAttackMode = true;
                    }
                }
            }
        }

        if (avoidAttackMode && _triggerTarget != null)
        {
            var point = HexCoord.origin;
            AbstractFighter dont = null;
            bool bool_dont = false;
            // The flee cell comes from the moving enemy's own AI using m_fleeWeightTable; on
            // success it is written into point.
            bool canFlee = _triggerTarget.MyAI.GetTargetCell(3, 2, true, true, ref point, ref dont, ref bool_dont, m_fleeWeightTable);

            if (canFlee)
            {
                position = point.Position3D();
            }
            else
            {
                _error = "No flee point found to place the banner in avoidAttackMode";
            }

            // Avoid-attack mode returns here and never reaches the grid scan.
            return position;
        }

        // Skill level falls back to 0 when the executer has no data, and the prefab's boost skill
        // converts it to an area radius.
        var level = _executer.HasData() ? _executer.Data.GetSkillLevel(_skill.ID()) : 0;

        var area = (int) m_targetBannerPrefab.GetBannerAreaBoostSkill().GetArea(level);
        var allies = CombatManager.Instance.GetFighters(_executer.IsPlayer);
        var enemies = CombatManager.Instance.GetFighters(!_executer.IsPlayer);

        // Starting at int.MinValue and float.MaxValue lets the first valid cell always win.
        var currentWeight = int.MinValue;
        var currentDistanceAverage = float.MaxValue;

        var cellsInGrid = CombatManager.Instance.Grid.listOfCells;
        for (int i = 0; i < cellsInGrid.Count; i++)
        {
            var cell = cellsInGrid[i];
            var newDistanceAverage = float.MaxValue;

            // Example: cell A weighs 1 with average 4, then cell B weighs 1 with average 3 and
            // replaces A; a later cell C with weight 1 and average 3 does not replace B.
            var newWeight = GetPositionWeight(cell, _executer, area, allies, enemies, out newDistanceAverage);

            // Invalid cells are skipped; a cell is kept when its weight is higher than the best so
            // far, or equal with a strictly lower average distance.
            if (newWeight == int.MinValue || newWeight < currentWeight || (newWeight == currentWeight && !(newDistanceAverage < currentDistanceAverage)))
            {
                continue;
            }

            currentDistanceAverage = newDistanceAverage;
            position = cell.hexCoord.Position3D();
            currentWeight = newWeight;
        }

        // With no valid cell, the error is set and position keeps whatever value it held before
        // the scan.
        if (currentWeight == int.MinValue)
        {
            _error = "No valid position to place the banner";
        }

        return position;
    }

    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position,ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        //Valid position? 
        if(_position == AI_INVALID_POSITION)
        {
            return int.MinValue;
        }

        int weight = int.MinValue;

        // On an enemy movement trigger, the result is 2 when allies are at risk and int.MinValue
        // otherwise; the normal position scoring is skipped.
        if(_trigger == SkillAIEvaluationTrigger.OnEnemyMovementStarted && _triggerTarget!= null)
        {
            bool targetIsEnemy = _triggerTarget.IsPlayer != _executer.IsPlayer;
            if (targetIsEnemy)
            {
                var movementController = _triggerTarget.movingState.MovingActionController as MovementActionController;
                if (movementController != null && !movementController.HasFinished())
                {
                    var movementRangeAfterMove = (int)_triggerTarget.GetStatValue(StatType.ATTACK_RANGE);
                    var fighters = CombatManager.Instance.Grid.InAttackRange(movementController.TargetHextPoint, movementRangeAfterMove, !_executer.IsPlayer);
                    var friendsAtRisk = fighters != null && Array.Exists(fighters, ally => ally.MyLifeModule.GetPercentage() < 0.25F);
                    if (friendsAtRisk)
                    {
                        weight = 2;
                    }
                }
            }
            return weight;
        }

        // Scores the requested position with the same rules as the grid scan.
        var cell = CombatManager.Instance.Grid.GetCell(HexCoord.AtPosition(_position));
        var level = _executer.HasData() ? _executer.Data.GetSkillLevel(_activeSkill.ID()):0;
        var area = (int)m_targetBannerPrefab.GetBannerAreaBoostSkill().GetArea(level);
        var allies = CombatManager.Instance.GetFighters(_executer.IsPlayer);
        var enemies = CombatManager.Instance.GetFighters(!_executer.IsPlayer);

        var averageDistance=0F;
        weight = GetPositionWeight(cell, _executer,area, allies, enemies,out averageDistance);

        // Rejects the position when the executer's side already has one banner.
        var banners = TargetBanner.GetBanners(_executer.IsPlayer);
        if (banners != null && banners.Count==1)
        {
            weight = int.MinValue; //only one banner at the same time
        }

        return weight;
    }

    /// <summary>
    /// Weight rules: at least 2 allies in area with 1 enemy in reach gives 0, with 2 or more
    /// enemies gives 1; no allies with 2 or more enemies gives 0; anything else, traps and walls
    /// give int.MinValue.
    /// </summary>
    private int GetPositionWeight(GFFGridCell cell, AbstractFighter executer, int bannerArea, AbstractFighter[] allies, AbstractFighter[] enemies, out float averageDistance)
    {
        int weight;
        // Early returns leave averageDistance at int.MaxValue, so such cells never win a distance
        // tie.
        averageDistance = int.MaxValue;

        if (cell.IsATrap() || cell.celltype == GFFGridCell.CellTypes.WALL)
        {
            return int.MinValue;
        }
      
        weight = int.MinValue;
        float distanceSum = 0;
        int closestAllies = 0;
        
        for (int i = 0; i < allies.Length; i++)
        { 
            var ally = allies[i];
            int distance = HexCoord.Distance(cell.hexCoord, ally.GetPoint());
            // Every ally's distance adds to the sum, even allies outside the banner area.
            distanceSum += distance;

            if (distance > bannerArea) continue;
            
            closestAllies++;
        }

        int closestEnemies = 0;
        for (int i = 0; i < enemies.Length; i++)
        {
            var enemy = enemies[i];
            // An enemy standing on the cell zeroes both counts and stops the loop, which forces
            // int.MinValue.
            if (enemy.GetPoint() == cell.hexCoord)
            {
                closestAllies = 0;
                closestEnemies = 0;
                break;
            }
            
            // An enemy is within reach when its distance to the cell does not exceed its movement
            // points.
            var range = (int)enemy.GetStatValue(StatType.MOVEMENT_POINTS);

            int distance = HexCoord.Distance(cell.hexCoord, enemy.GetPoint());
            distanceSum += distance;

            if (distance > range) continue;
            
            closestEnemies++;
        }
        // The summed distances are divided by the counted units; when both counts are zero it
        // becomes positive infinity, and such a cell weighs int.MinValue anyway.
        averageDistance = distanceSum / (closestAllies+ closestEnemies);

        // Example: area 2 with three allies at distance 1, and two enemies with 3 movement points
        // at distance 2, gives weight 1.
        if (closestAllies >= 2)
        {
            if (closestEnemies == 1)
            {
                weight = 0;
            }
            else if (closestEnemies >= 2)
            {
                weight = 1;
            }
        }
        else if (closestAllies == 0 && closestEnemies >= 2)
        {
            weight = 0;
        }

       
        return weight;
    }

    #endregion

    #region CallBacks

    /// <summary>
    /// The static event fires for any banner; only this action's own banner ends the action.
    /// </summary>
    private void BannerDestroyed(TargetBanner destroyedBanner)
    {
        if (HasFinished())
        {
            return;
        }

        if (destroyedBanner == m_targetBannerInstance)
        {
            m_destroyBecauseOfAttack = true;
            EndAction();
        }
    }

    /// <summary>
    /// The action also ends when the executer's life module raises OnKill.
    /// </summary>
    private void MyLifeModuleOnOnKill(GameObject who)
    {
        if (HasFinished())
        {
            return;
        }

        EndAction();
    }

    private void OnOnLastDeathState(bool _gameover, bool _surrender, bool _therearemorerounds)
    {
        // The banner stays while further rounds remain; only the final death state ends the
        // action.
        if(!_therearemorerounds)
        {
            if (HasFinished())
            {
                return;
            }

            EndAction();
        }
    }

    private void CombatManager_Instance_SkillsManager_OnSkillApplied(SkillScriptableObject _skill,ActionController _action, bool _isDuplicated, bool _interrupted, bool _inmediate)
    {
        if (HasFinished())
        {
            return;
        }

        // A newer action of the same type from the same side supersedes this one, while actions
        // from the other side are ignored.
        if (_action.GetType()==GetType() && _action != this) //ActionController that's not this one, and has the same type
        {
            if (_action.Executer.IsPlayer != Executer.IsPlayer) return;
            
            EndAction();
        }
    }

    /// <summary>
    /// Priorities are applied again at combat start, using the banner that already exists.
    /// </summary>
    private void CombatManager_CombatStarted(CombatManager _manager)
    {
        SetPriorityTargetOnEnemies(m_targetBannerInstance);
    }

    #endregion

    #region Private Methods

    private TargetBanner InstantiateBanner()
    {
        m_targetBannerInstance = Instantiate(m_targetBannerPrefab);

        var hexPosition = HexCoord.AtPosition(TargetPosition);
        // The banner sits on corner 0 of the target hex; the 2D corner's x and y become world x
        // and z at height 0.
        var position = hexPosition.Corner(0);
        var position3D = new Vector3(position.x, 0, position.y);
        m_targetBannerInstance.transform.position = position3D;

        // Skill level comes from the "Skill" context entry, or 0 without executer data, and is
        // passed with the side flag to the banner.
        var level = Executer.HasData() ? Executer.Data.GetSkillLevel(GetContextEntry<ActiveSkillSO>("Skill").ID()) : 0;

        m_targetBannerInstance.Initialize(level, Executer.IsPlayer);

        return m_targetBannerInstance;
    }

    #endregion
}
