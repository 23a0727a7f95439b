using System;
using System.Collections.Generic;
using Settworks.Hexagons;
using UnityEngine;

public partial class NewFighterAI : MonoBehaviour
{
    public AIWeightsTableSO attackWeightsTable;
    public AIWeightsTableSO fleeWeightsTable;
    private HexPathNode[] m_selectTargetCandidatePoints;
    private readonly List<AbstractFighter> m_priorityEnemies = new List<AbstractFighter>();
    private static readonly HexCoord defaultPriorityPosition = new HexCoord(int.MinValue, int.MinValue);
    private HexCoord priorityPosition = defaultPriorityPosition;

    /// <summary>
    /// Array of candidate slots for the fighter to be moved at.
    /// The candidate slots' array is calculated when the target cell is requested.
    /// </summary>
    public HexPathNode[] SelectTargetCandidatePoints
    {
        get { return m_selectTargetCandidatePoints; }
        set { m_selectTargetCandidatePoints = value; }
    }

    /// <summary>
    /// AbstractFighter this AI is controlling. Its movement related values are used in the AI pathfinding algorithm.
    /// </summary>
    private AbstractFighter myAbstractFighter;
    private GFFGrid myGrid;
    public static string seedID;

    /// <summary>
    /// Sets up the AI with the fighter it controls and the grid it moves on.
    /// </summary>
    public void Initialize(GFFGrid _grid)
    {
        myAbstractFighter = GetComponent<AbstractFighter>();
        myGrid = _grid;
    }

    /// <summary>
    /// Triggers the AI point section algorithm considering all the movement points so the fighter is moved according to the AI.
    /// </summary>
    /// <param name="_movementPoints">Fighter allowed points that can be used to movement considering the fighter's stats.</param>
    /// <param name="_flee">Indicates whether the fighter wants to flee from the enemies instead of attack (depends on fighter's power).</param>
    /// <param name="_favouriteEnemy">Enemy the fighter wants to focus for an upcoming attack.</param>
    public bool GetTargetCell(int _movementPoints, int _nearEnemyMovementCost, bool _flee, bool _forceFlee, ref HexCoord _selectedPoint, 
        ref AbstractFighter _favouriteEnemy, ref bool _perfectLocation, AIWeightsTableSO customWeightsTable = null)
    {
        if (myGrid == null)
            return false;

        // A priority position skips all scoring. The cell is taken as is, with no check that it is
        // reachable.
        if (priorityPosition != defaultPriorityPosition)
        {
            _selectedPoint = priorityPosition;
            if (myAbstractFighter.GetPoint() == _selectedPoint)
                _perfectLocation = true;
        }
        else
        {
            // Caching is switched on for the whole scoring pass and must be switched off on every
            // exit path, including the early return below.
            CombatManager.Instance.ToggleCachePlayerAndEnemyFighters(true);
            m_selectTargetCandidatePoints = null;
            m_selectTargetCandidatePoints = myGrid.StartSelectingCell(myAbstractFighter,
                _movementPoints, Color.green * 0.5f, _nearEnemyMovementCost, false);
            if (m_selectTargetCandidatePoints == null || (m_selectTargetCandidatePoints != null && m_selectTargetCandidatePoints.Length == 0))
            {
                CombatManager.Instance.ToggleCachePlayerAndEnemyFighters(false);
                return false;
            }
            // Appends the fighter's own cell as the last candidate, so staying put can win. Every
            // weight list is indexed in parallel with this array, so it must be extended before
            // any weights are computed.
            m_selectTargetCandidatePoints = IncludeFighterPoint(m_selectTargetCandidatePoints);

            AIWeightsTableSO weightsTable = null;
            if(customWeightsTable != null)
            {
                weightsTable = customWeightsTable;
            }
            else
            {
                int attackPoints = myAbstractFighter.GetConsumableStatPoints(StatType.ATTACK_POINTS);
                // Despite its name, this is true when it is NOT the fighter's turn, because
                // IsMyTurn is negated; the flee condition below reads it negated again.
                bool isMyTurn = !myAbstractFighter.IsMyTurn();
                bool weAreTheNext = CombatManager.Instance.TurnsManager.IAmTheNext(myAbstractFighter);
                // && binds tighter than ||, so this is _forceFlee OR (_flee and no attack points
                // left and it is our turn and we are not next). A forced flee always picks the
                // flee table.
                bool flee = _forceFlee || _flee && attackPoints == 0 && !isMyTurn && !weAreTheNext;
                weightsTable = flee ? fleeWeightsTable : attackWeightsTable;
            }

            //Store the enemies that I can attack and the ones that are unreachables.
            AbstractFighter[] enemies = CombatManager.Instance.GetFighters(!myAbstractFighter.IsPlayer, null, false, true);
            List<AbstractFighter> attackableEnemies = new List<AbstractFighter>(Array.FindAll(enemies, x => !x.Ignore()));
            List<AbstractFighter> unreachableEnemies = new List<AbstractFighter>(Array.FindAll(enemies, x => x.Ignore()));

            bool enemiesCanBeAttacked = false;
            bool pathFoundToAnyEnemy = false;

            //Calculate positive weights made up from each point's distance to those enemies & their quality.
            List<float> positiveWeights = GetPositiveWeights(m_selectTargetCandidatePoints, weightsTable, attackableEnemies, false,
                out enemiesCanBeAttacked, out pathFoundToAnyEnemy);

            //Positive weights for the remaining enemies considered attackable, going through other fighters
            if (!pathFoundToAnyEnemy && attackableEnemies.Count > 0)
            {
                // Second pass: no enemy was reachable with fighters blocking, so paths are allowed
                // to go through other fighters. The result replaces the first pass entirely.
                positiveWeights = GetPositiveWeights(m_selectTargetCandidatePoints, weightsTable, attackableEnemies, true, out enemiesCanBeAttacked, out pathFoundToAnyEnemy);
            }

            //Positive weights for unreachable enemies
            if (!enemiesCanBeAttacked && unreachableEnemies.Count > 0)
            {
                // Unreachable (ignored) enemies are only scored when nobody could be attacked.
                // Fighters are passed through only if no path was found in the earlier passes.
                bool passThroughFighters = !pathFoundToAnyEnemy;
                positiveWeights = GetPositiveWeights(m_selectTargetCandidatePoints, weightsTable, unreachableEnemies, passThroughFighters,
                    out enemiesCanBeAttacked, out pathFoundToAnyEnemy);
            }

            // Left empty when no enemy can be attacked. GetCellFromWeights then treats every
            // negative weight as 0, so the fighter only closes distance and ignores threats.
            List<float> negativeWeights = new List<float>(positiveWeights.Count);
            if (enemiesCanBeAttacked)
            {
                negativeWeights = GetNegativeWeights(m_selectTargetCandidatePoints, weightsTable);
            }

            _selectedPoint = GetCellFromWeights(m_selectTargetCandidatePoints, positiveWeights, negativeWeights, ref _perfectLocation);
            CombatManager.Instance.ToggleCachePlayerAndEnemyFighters(false);
        }

        // Runs on both branches, so a priority position also gets a favourite enemy worked out
        // from the chosen cell.
        _favouriteEnemy = GetFavouriteEnemy(_selectedPoint, myAbstractFighter.IsPlayer);
        return true;
    }

    /// <summary>
    /// Final method that makes a list of selectable points and then returns only one point among them
    /// using their weights as a way to influence on the AI decision, in order to return the best/hightest one.
    /// </summary>    
    /// <param name="_positiveWeights">The weights made of the combinatin of sums of every aspect that should be included 
    /// so the fighter tends to take that point for.</param>
    /// <param name="_negativeWeights">The weights made of the combinatin of sums of every aspect that should be included 
    /// so the fighter tends to avoid that point.</param>
    public HexCoord GetCellFromWeights(HexPathNode[] _pointsToEvaluate, List<float> _positiveWeights, List<float> _negativeWeights, ref bool _perfectLocation)
    {
        HexCoord selectedPoint = myAbstractFighter.GetPoint();
        List<float> weights = new List<float>(_pointsToEvaluate.Length);

        //Check if the _negativeWeights are set. If not, then evaluate only the positive ones.
        int nw = _negativeWeights.Count;
        for (int i = 0; i < _pointsToEvaluate.Length; i++)
        {
            float p = _positiveWeights[i];
            // An empty list means "no negative weights". A non-empty list must have the same
            // length as the points.
            float n = nw <= 0 ? 0 : _negativeWeights[i];
            weights.Add(p + n);
        }

        //Gettin the highest weight
        float highestWeight = float.MinValue;
        for (int i = 0; i < weights.Count; i++)
        {
            if (weights[i] > highestWeight)
                highestWeight = weights[i];
        }

        // This list will contain points whose weight is the highest one
        // and is util to select one of them by evaluating in terms of populations (when weight is draw)
        List<HexCoord> candidates = new List<HexCoord>();
        bool pointFound = false;
        float lowestDistance = float.MaxValue;
        for (int i = 0; i < weights.Count; i++)
        {
            // Exact float equality is fine here because highestWeight was copied from this same
            // list.
            if (weights[i] == highestWeight)
            {
                // Store the highest weighted point
                HexCoord hex = _pointsToEvaluate[i].Location;

                float distance = HexCoord.Distance(myAbstractFighter.GetPoint(), hex);

                //If the best point is the same point where the fighter already is, then there is no need
                //to go further and evaluate a new points. Just select the current point.
                if (myAbstractFighter.GetPoint() == hex)
                {
                    pointFound = true;
                    _perfectLocation = true;
                    selectedPoint = hex;
                    // The current cell wins every tie, so the fighter does not move among equally
                    // good cells.
                    break;
                }

                candidates.Add(hex);
                if(distance <= lowestDistance)
                {
                    lowestDistance = distance;
                }
            }
        }

        //Draw weights in the cells
        DrawCellsWeights(weights, _pointsToEvaluate);

        // We didn't find a perfect point where the fighter could end his movement
        // so we will end up selecting a random point having the highest weigh
        if (!pointFound)
        {
            // Keeps only the tied candidates at the minimum distance, for example distances
            // {2,3,2} leave the two at distance 2. The i-- keeps the index in step after RemoveAt.
            for (int i = 0; i < candidates.Count; i++)
            {
                float distance = HexCoord.Distance(myAbstractFighter.GetPoint(), candidates[i]);
                if (distance > lowestDistance)
                {
                    candidates.RemoveAt(i);
                    i--;
                }
            }

            // Uses the shared seeded combat random stream with a caller tag, so ties break the
            // same way when the seed is replayed.
            int randomIndex = CombatRandom.Range(seedID, 0, candidates.Count, name + " GetCellFromWeights");
            selectedPoint = candidates[randomIndex];
        }

        GFFGridCell cell = myGrid.GetCell(selectedPoint);
        cell.Color = Color.magenta;

        return selectedPoint;
    }

    /// <summary>
    /// Select the point to be used AFTER movement for attacking purpouse, so the mage can cast magic only with radius or with direction.
    /// </summary>
    /// <param name="_attackRadius">Radius of the attack skill.</param>
    /// <param name="_attackRange">Range of the attack skill.</param>
    public HexCoord SelectBestPointToAttack(int _attackRadius, int _attackDistance, int _attackRange, AbstractFighter[] _enemiesInRange, bool _canIgnoreSomeEnemies = true)
    {
        // Starting at 0 means a cell is only picked when it has a positive weight. If none does,
        // the fallbacks below apply.
        float highestWeight = 0;
        HexCoord selectedPoint = myAbstractFighter.GetPoint();

        int ignoreEnemies = 0;

        // Only cells exactly _attackRange away are tried (a ring, not a disc).
        foreach (HexCoord point in HexKit.Ring(myAbstractFighter.GetPoint(), _attackRange))
        {
            if (!myGrid.IsInsideGrid(point))
                continue;
            float weight = 0;
            AbstractFighter[] enemies = myGrid.GetEnemiesInAttackArea(_attackRadius, 
                _attackDistance, point, myAbstractFighter);
            if (enemies != null && enemies.Length > 0)
            {
                foreach (AbstractFighter enemy in enemies)
                {
                    if (enemy == null)                     
                        continue;

                    // Looked up per enemy because GetPriorityEnemyIfSet can pop a dead entry.
                    AbstractFighter limitedActionEnemy = GetPriorityEnemyIfSet();
                    // Ignored enemies only count toward the retry below. The priority enemy is
                    // never skipped.
                    if (_canIgnoreSomeEnemies && enemy.Ignore() && enemy != limitedActionEnemy)
                    {
                        ignoreEnemies++;
                        continue;
                    }

                    weight += 50;
                    // A large bonus so that any area containing the priority enemy beats any area
                    // without it.
                    if (limitedActionEnemy != null && enemy == limitedActionEnemy)
                        weight += 9999;
                    if (!enemy.IsBanner && enemy.IsBack(myAbstractFighter))
                        weight += 100;
                    weight += GetEnemyQualityWeight(point, enemy, attackWeightsTable);
                }
            }

            // Evaluate for the highest weight
            if (weight > highestWeight)
            {
                highestWeight = weight;
                selectedPoint = point;
            }

            GFFGridCell cell = myGrid.GetCell(point);
            cell.cellText.text = weight.ToString();
        }

        //If everything's over and the point is the same and there is some ignored enemies, then we try to find a perfect point to attack
        if (selectedPoint == myAbstractFighter.GetPoint())
        {
            if (ignoreEnemies > 0)
            {
                // Retry once with ignoring turned off, so ignored enemies are also scored. The
                // retry passes false, so it cannot recurse again.
                selectedPoint = SelectBestPointToAttack(_attackRadius, _attackDistance, _attackRange, _enemiesInRange, false);
            }
            else
            {
                AbstractFighter nearestEnemy = GetNearestEnemyExludingIgnoredOnes(_enemiesInRange);
                if (nearestEnemy != null)
                {
                    // Last fallback: aim straight at the nearest enemy that is not ignored.
                    selectedPoint = nearestEnemy.GetPoint();
                }
            }
        }

        return selectedPoint;
    }

    /// <param name="isSkill">Skills won't be able to use this to enqueu enemies,
    /// only basic attacks. This flag needs to be removed after refactoring the AI to make it a process not depending on MonoBehaviours.
    /// </param>
    public void SetPriorityEnemy(AbstractFighter _enemy, bool isSkill)
    {
        // The list acts as a stack: the last element is the top priority (see
        // GetPriorityEnemyIfSet). Skills go to the end, and a skill target already present is
        // moved there.
        if (isSkill)
        {
            //Skill must be the highest priority ignoring what was the latest action taken.
            if (m_priorityEnemies.Contains(_enemy))
            {
                m_priorityEnemies.Remove(_enemy);
            }
            m_priorityEnemies.Add(_enemy);
        }
        else
        {
            //If normal attack and enemy is already inserted because of skill, don't change the priority
            if (!m_priorityEnemies.Contains(_enemy))
            {
                //Normal attack must have the lowest priority.
                m_priorityEnemies.Insert(0, _enemy);
            }
        }

        if(_enemy != null)
        {
            // This only unsubscribes. Nothing shown here subscribes HandlePriorityEnemyKilled;
            // dead entries are instead dropped lazily in GetPriorityEnemyIfSet.
            _enemy.MyLifeModule.OnKill -= HandlePriorityEnemyKilled;
        }
    }

    public void RemoveEnemyPriority(AbstractFighter enemy)
    {
        if (m_priorityEnemies.Contains(enemy))
        {
            m_priorityEnemies.Remove(enemy);
        }
        
    }

    private void HandlePriorityEnemyKilled(GameObject _who)
    {
        RemoveEnemyPriority(_who.GetComponent<AbstractFighter>());
    }

    /// <summary>
    /// Set the position in the game grid (what would be a selected point for a skill for example) where
    /// the AI favours to move the SelectTargetCandidatePoints.
    /// </summary>
    [Obsolete("No skill is using this feature now. Can be unssuported")]
    public void SetPriorityPosition(HexCoord _priorityPosition)
    {
        priorityPosition = _priorityPosition;
    }

    /// <summary>
    /// Unselected the priority position so it is nto used any longer. AI fall backs to the default behaviour.
    /// </summary>
    [Obsolete("No skill is using this feature now. Can be unssuported")]
    public void UnselectPriorityPosition()
    {
        priorityPosition = defaultPriorityPosition;
    }
    
    /// <summary>
    /// Indicates whether a priority position on the grid has been selected.
    /// </summary>
    [Obsolete("No skill is using this feature now. Can be unssuported")]
    public bool HasPriorityPointSelected()
    {
        return priorityPosition != defaultPriorityPosition;
    }

    /// <summary>
    /// Returns the priority target at the top of the queue-like list, discarding it when it is no longer valid.
    /// </summary>
    public AbstractFighter GetPriorityEnemyIfSet()
    {
        AbstractFighter enemy = null;
        if (m_priorityEnemies.Count > 0)
        {
            // Only the top entry is checked and popped. A dead entry lower down stays until it
            // reaches the top.
            int lastIndex = m_priorityEnemies.Count - 1;
            enemy = m_priorityEnemies[lastIndex];
            if (enemy == null || enemy.IsDead())
            {
                m_priorityEnemies.RemoveAt(lastIndex);
                enemy = null;
            }
        }
        return enemy;
    }

    /// <summary>
    /// Combine positive weights according the distance to the enemies, their quality, etc.
    /// </summary>
    /// <param name="_pointsToEvaluate">Points to evaluate in order to make a best selection.</param>
    /// <param name="_weightsTable">Table with the weights used to influence the AI decisions.</param>
    public List<float> GetPositiveWeights(HexPathNode[] _pointsToEvaluate, AIWeightsTableSO _weightsTable, 
        List<AbstractFighter> _enemies, bool _passThroughFighters, out bool _enemiesCanBeAttacked, out bool _pathFoundToEnemy)
    {
        List<float> weights = new List<float>(_pointsToEvaluate.Length);
        Dictionary<AbstractFighter, HexPathNode[]> pathToEnemyCache = new Dictionary<AbstractFighter, HexPathNode[]>();
        _enemiesCanBeAttacked = false;
        _pathFoundToEnemy = false;

        //Search the distance path from me to everyone to select who is the nearest (if I'm forced to attack someone)
        int shortestPathToEnemyCount = int.MaxValue;
        AbstractFighter nearestEnemy = null;
        for (int i = 0; i < _enemies.Count; i++)
        {
            AbstractFighter enemy = _enemies[i];
            HexPathNode[] pathToEnemy = null;
            // The cache is new on every call, so this only guards against the same enemy appearing
            // twice in _enemies.
            if (!pathToEnemyCache.ContainsKey(enemy))
            {
                int distance = HexCoord.Distance(myAbstractFighter.GetPoint(), enemy.GetPoint());
                int pathToEnemyCount = 0;
                bool pathFound = false;

                //Skipping A* calculation for the adjacents points.
                if (distance == 1)
                {
                    pathFound = true;
                    pathToEnemyCount = 1;
                }
                else
                {
                    // Uses the fighter's near-enemy movement cost, and the pass-through flag for
                    // both fighter-related A* options.
                    pathToEnemy = myGrid.GetAStarPath(myAbstractFighter, myAbstractFighter.GetPoint(), enemy.GetPoint(),
                        myAbstractFighter.IsPlayer, Color.cyan, (int)myAbstractFighter.GetStatValue(StatType.NEAR_ENEMY_MOVEMENT_COST),
                        _passThroughFighters, _passThroughFighters, false, true);
                }

                if (pathToEnemy != null)
                {
                    pathToEnemyCount = pathToEnemy.Length;
                    pathFound = true;
                    _pathFoundToEnemy = true;
                }

                pathToEnemyCache.Add(enemy, pathToEnemy);

                //We consider enemies if we have a valid path or zero path because we are standing next (can be attacked) over them.
                if (pathFound && pathToEnemyCount < shortestPathToEnemyCount)
                {
                    shortestPathToEnemyCount = pathToEnemyCount;
                    nearestEnemy = enemy;
                }
            }
        }

        #region Weights arrays
        float[] pointFromEnemy = new float[_enemies.Count];
        float[] attackToEnemy = new float[_enemies.Count];
        float[] backstab = new float[_enemies.Count];
        float[] positiveWeights = new float[_enemies.Count];
        #endregion

        int attackRadius = (int)myAbstractFighter.GetStatValue(StatType.ATTACK_RADIUS);
        for (int i = 0; i < _pointsToEvaluate.Length; i++)
        {
            HexCoord hex = _pointsToEvaluate[i].Location;
            // With no enemies, this stays float.MinValue for non-area fighters, so every cell
            // ties.
            float maxWeight = float.MinValue;

            // Weights per enemy (eg. if there are 2 enemies arround we
            // should have 2 weights per cell. This allow us to select a cell
            // taking into account the two enemies).
            for (int j = 0; j < _enemies.Count; j++)
            {
                AbstractFighter myEnemy = _enemies[j];
                HexPathNode[] pathToEnemy = pathToEnemyCache[myEnemy];

                // For enemies more than 6 steps away, the cell is scored against the nearest enemy
                // instead, which pulls the fighter toward the closest target. nearestEnemy can be
                // null only if no path was found at all, in which case no cached path is long
                // enough to reach this line.
                if (pathToEnemy != null && pathToEnemy.Length > 6)
                {
                    //We should move towards the enemy with the shortest path to make a better use
                    //of this AI. We use the enemy in range which number of steps is higher and thus
                    //driving the fighter to try to go closer to this elected shortest path fighter.
                    myEnemy = nearestEnemy;
                }

                // Retreat (Point from enemy).
                pointFromEnemy[j] = GetWeightForDistanceToEnemy(hex, myEnemy, _weightsTable, _passThroughFighters);
                // Attack near enemies.
                attackToEnemy[j] = GetWeightsForAttackToEnemy(hex, myEnemy, _weightsTable);
                // Check if we can attack an enemy
                if (!_enemiesCanBeAttacked)
                {
                    if (attackToEnemy[j] > 0)
                        _enemiesCanBeAttacked = true;
                }
                // Backstab
                float backstabWeight = GetWeightsForBackstab(hex, myEnemy, attackToEnemy[j] > 0, _weightsTable);
                backstab[j] = backstabWeight;

                // Weight
                float weight = pointFromEnemy[j] + attackToEnemy[j] + backstab[j];
                // Select the enemy which has the highest weight
                positiveWeights[j] = weight;
                // Weight per cell (what we are looking)
                if (weight > maxWeight)
                {
                    maxWeight = weight;
                }
            }

            // Fighters with an area attack score a cell by the sum over all enemies, which favours
            // cells near several of them. Others use the single best enemy.
            if (attackRadius > 0)
            {
                float newMaxWeight = 0f;
                for (int m = 0; m < positiveWeights.Length; m++)
                {
                    float gg = positiveWeights[m];
                    newMaxWeight += gg;
                }

                weights.Add(newMaxWeight);
            }
            else
            {
                weights.Add(maxWeight);
            }
        }

        return weights;
    }

    /// <summary>
    /// Weights for the retreat/point from enemy section.
    /// </summary>
    public float GetWeightForDistanceToEnemy(HexCoord _pointToEvaluate, AbstractFighter _enemy, 
        AIWeightsTableSO _weightsTable, bool _passThroughFighters)
    {
        float pathCount = 0;
        if (HexCoord.Distance(_pointToEvaluate, _enemy.GetPoint()) == 1)
        {
            pathCount = 0;
        }
        else
        {
            HexPathNode[] path = myGrid.GetAStarPath(myAbstractFighter, _pointToEvaluate, _enemy.GetPoint(),
                myAbstractFighter.IsPlayer, Color.cyan, (int)myAbstractFighter.GetStatValue(StatType.NEAR_ENEMY_MOVEMENT_COST), 
                _passThroughFighters, _passThroughFighters, false, true);
            // No path counts as the cap of 15, so normalizedDistance is 0. A path of 3 gives 1 -
            // 3/15 = 0.8.
            pathCount = path == null ? 15 : path.Length;
        }

        // Paths longer than 15 make this negative, and Lerp then clamps to 50, while the quality
        // term below goes negative.
        float normalizedDistance = 1f - (pathCount / 15);
        // Lerp runs from 50 when far to distanceToEnemy when adjacent (pathCount 0 gives 1).
        float weightForDistance = Mathf.Lerp(50, _weightsTable.distanceToEnemy, normalizedDistance);
        float weightForEnemyQuality = GetEnemyQualityWeight(_pointToEvaluate, _enemy, _weightsTable);
        weightForDistance += (normalizedDistance * weightForEnemyQuality);
        return weightForDistance;
    }

    /// <summary>
    /// Weigth for the qaulity of the enemy to get.
    /// Use this to increase/decrease the weights depending on the enemy being attacked.
    /// </summary>
    public float GetEnemyQualityWeight(HexCoord _pointToEvaluate, AbstractFighter _enemy, AIWeightsTableSO _weightsTable)
    {
        float weightForEnemyQuality = 0;

        AbstractFighter enemyPriorityEnemy = GetPriorityEnemyIfSet();
        if (enemyPriorityEnemy != null && enemyPriorityEnemy == _enemy)
        {
            // The priority enemy reuses the canBackstab weight as its quality score.
            weightForEnemyQuality = _weightsTable.canBackstab;
        }
        else if (enemyPriorityEnemy != null && enemyPriorityEnemy != _enemy)
        {
            weightForEnemyQuality = (1f - _enemy.MyLifeModule.GetPercentage()) * _weightsTable.enemyLife;
        }
        else
        {
            int amountOfEnemiesThatCanAttack = CombatManager.Instance.GetFighters(_enemy.IsPlayer,
                null, false, false).Length;
            float lifeWeightNearEnemies = (1f - _enemy.MyLifeModule.GetPercentage()) * _weightsTable.enemyLife;
            // Stun only counts when more than one fighter on the enemy's opposing side is
            // available to exploit it.
            float weightForStunnedEnemy = _enemy.IsConditionActive(DamageTypes.STUN) ?
                amountOfEnemiesThatCanAttack > 1 ? _weightsTable.stunned : 0 : 0;
            weightForEnemyQuality = lifeWeightNearEnemies + weightForStunnedEnemy + (_enemy.IsGrounded() ? _weightsTable.ground : 0);
        }

        return weightForEnemyQuality;
    }

    public float GetWeightsForAttackToEnemy(HexCoord _pointToEvaluate, AbstractFighter _enemy, AIWeightsTableSO _weightsTable)
    {
        float weightAttackEnemy = 0;
        int attackRange = (int)myAbstractFighter.GetStatValue(StatType.ATTACK_RANGE);
        int distanceToEnemy = HexCoord.Distance(_pointToEvaluate, _enemy.GetPoint());

        // Distance 0 is the enemy's own cell, which never scores.
        if (distanceToEnemy == 0 || distanceToEnemy > attackRange)
            return weightAttackEnemy;

        AbstractFighter enemyPriorityEnemy = GetPriorityEnemyIfSet();
        if (enemyPriorityEnemy != null && enemyPriorityEnemy == _enemy)
            weightAttackEnemy += _weightsTable.canBackstab;
        else if (enemyPriorityEnemy != null && enemyPriorityEnemy != _enemy)
        {
            // Non-priority enemies get a quarter of canAttack while a priority target exists.
            weightAttackEnemy += _weightsTable.canAttack / 4;
        }
        else
        {
            weightAttackEnemy += _weightsTable.canAttack;
        }

        return weightAttackEnemy;
    }

    /// <summary>
    /// Weights for backstabbing.
    /// </summary>
    /// <param name="_pointToEvaluate">Point to evaluate to attack.</param>
    /// <param name="_enemy">Enemy to evaluate to attack.</param>
    /// <param name="_iCanAttackEnemy">Indicates wether the fighter can attack one of the enemies or not.</param>
    /// <param name="_weightsTable">Table with the different weights to consider for every side of the attack evaluation.</param>
    public float GetWeightsForBackstab(HexCoord _pointToEvaluate, AbstractFighter _enemy, bool _iCanAttackEnemy, AIWeightsTableSO _weightsTable)
    {
        float weightForBackstab = 0;

        //Find the place to the opposite side of the enemy so we can check later
        //if we are at that place where a backstab would be executed.
        Vector3 enemyAngles = _enemy.MyTransform.localEulerAngles;
        Vector2 oppositeDir = GFFGrid.GetHexForwardDirection(enemyAngles.y, 0);
        // The enemy's facing is turned into a unit hex step. The back cells are found by
        // subtracting multiples of it from the enemy's cell.
        HexCoord back = new HexCoord((int)oppositeDir.x, (int)oppositeDir.y);

        int attackRange = (int)myAbstractFighter.GetStatValue(StatType.ATTACK_RANGE);
        // Tries the farthest back cell within attack range first. The loop stops at the first
        // accessible cell where a score is set.
        for (int attackRangeOffset = attackRange; attackRangeOffset > 0; attackRangeOffset--)
        {
            HexCoord selectBackStab = _enemy.GetPoint() - back.Scale(attackRangeOffset);
            bool isInsideGrid = myGrid.IsInsideGrid(selectBackStab);
            bool canPass = isInsideGrid && myGrid.GetCell(selectBackStab).IsAccessible(myAbstractFighter);
            if (!canPass)
                continue;

            if (_pointToEvaluate == selectBackStab)
            {
                // Scaled by range used, for example range 3 at offset 2 gives 2/3 of canBackstab.
                weightForBackstab = _weightsTable.canBackstab * ((float)attackRangeOffset / attackRange);
                break;
            }

            // When the evaluated cell is not the back cell, score by closeness to the first
            // accessible one: 1/pathLength × nearBackstap.
            if (_iCanAttackEnemy && _weightsTable.nearBackstap > 0)
            {
                // If I don't have an exact point to go, calculate the distance to go there.
                HexPathNode[] pathToBackStabPoint = myGrid.GetAStarPath(myAbstractFighter, _pointToEvaluate, selectBackStab, 
                    myAbstractFighter.IsPlayer, Color.clear, 1, false, false, false, false);
                // We can't go there
                if (pathToBackStabPoint == null)
                    weightForBackstab = 0;
                else if (pathToBackStabPoint.Length == 0)
                    weightForBackstab = 0;
                else
                    weightForBackstab = (1f / pathToBackStabPoint.Length) * _weightsTable.nearBackstap;
                break;
            }
        }

        AbstractFighter priorityEnemy = GetPriorityEnemyIfSet();

        if (priorityEnemy != null && _enemy == priorityEnemy)
        {
            // The enemy has been set. Boost the weight for back stabbing to the most.
            weightForBackstab *= 2;
        }
        else if(priorityEnemy != null && _enemy != priorityEnemy)
        {
            // The enemy has been set but the current enemy to weight is not the one, so reduce the backstab.
            weightForBackstab /= 4;
        }

        return weightForBackstab;
    }

    /// <summary>
    /// Calculates a weight that represent how bad would be if I stand in this point.
    /// </summary>
    private float GetWeightIfAttacked(HexCoord _pointToEvaluate,
        AbstractFighter _enemy, AIWeightsTableSO _weights)
    {
        float weightIfIAmAttacked = 0;

        int distanceToEnemy = HexCoord.Distance(_pointToEvaluate, _enemy.GetPoint());
        int attackRange = (int)_enemy.GetStatValue(StatType.ATTACK_RANGE);
        if (distanceToEnemy > 0 && distanceToEnemy <= attackRange)
        {
            weightIfIAmAttacked = _weights.canBeAttacked;
            // The extra backstab threat is only checked for the fighter's current cell, because
            // its facing is only known there.
            if (_pointToEvaluate == myAbstractFighter.GetPoint())
            {
                HexCoord backExtended = GFFGrid.GetHexForwardPoint(myAbstractFighter.MyTransform, 
                    myAbstractFighter.GetPoint(), 180, attackRange);
                if (backExtended == _enemy.GetPoint())
                {
                    weightIfIAmAttacked += _weights.canBeBackstabed;
                }
            }
        }

        return weightIfIAmAttacked;
    }

    /// <summary>
    /// Combine negative weights according to some rules:
    /// - NOT In perfect range
    /// - Near far away of the map center
    /// - Etc.
    /// </summary>
    /// <param name="_pointsToEvaluate">Points to evaluate in order to make a best selection.</param>
    /// <param name="_weightsTable">Table with the weights used to influence the AI decisions.</param>
    public List<float> GetNegativeWeights(HexPathNode[] _pointsToEvaluate, AIWeightsTableSO _weightsTable)
    {
        List<float> weights = new List<float>(_pointsToEvaluate.Length);
        AbstractFighter[] enemies = CombatManager.Instance.GetFighters(!myAbstractFighter.IsPlayer, null, false, false);
        for (int i = 0; i < _pointsToEvaluate.Length; i++)
        {
            HexCoord hex = _pointsToEvaluate[i].Location;
            float weight = 0;
            float weightsSum = 0; // Weight summatory
            float weightinPerfectAttackRanty = 0;

            for (int j = 0; j < enemies.Length; j++)
            {
                AbstractFighter myEnemy = enemies[j];
                if (myEnemy.Ignore())
                    continue;
                // Weight that represents how bad would be if this cell is attacked
                float weightsAttack = GetWeightIfAttacked(hex, myEnemy, _weightsTable);
                weightsSum += weightsAttack;

                // Weight for staying in a cell where you could fight (because of the attack range)
                // but you are NOT in a perfect position yourself
                float weightsPerfectAttack = GetNonInPerfectRangeWeight(hex, myEnemy, _weightsTable);
                weightinPerfectAttackRanty += weightsPerfectAttack;
            }
            // Distance from center weight.
            float distanceFromCenterWeight = GetDistanceFromCenterWeight(hex, _weightsTable);
            // Distance from Trap/wall.
            float trapWallWeight = GetWeightForTraps(hex, _weightsTable);

            // Sum of the negative weights. NOTE: remember this is always a NEGATIVE number.
            weight = weightsSum + weightinPerfectAttackRanty + distanceFromCenterWeight + trapWallWeight;
            weights.Add(weight);
        }

        return weights;
    }

    private float GetNonInPerfectRangeWeight(HexCoord _pointToEvaluate, AbstractFighter _enemy, AIWeightsTableSO _weights)
    {
        int attackRange = (int)myAbstractFighter.GetStatValue(StatType.ATTACK_RANGE);
        int distanceOfEnemyMe = HexCoord.Distance(_pointToEvaluate, _enemy.GetPoint());
        float weight = 0;
        // Closer than the fighter's own attack range (and not on the enemy) is penalised, since
        // the perfect range is the maximum.
        if (distanceOfEnemyMe != 0 && distanceOfEnemyMe < attackRange)
        {
            weight = _weights.notInPerfectRange;
        }
        return weight;
    }

    private float GetDistanceFromCenterWeight(HexCoord _pointToEvaluate, AIWeightsTableSO _weights)
    {
        float mapMaxDistance = myGrid.GetMaxDistance();
        // The centre is taken as HexCoord.origin. A point at half the maximum distance gets half
        // of distanceToCenter.
        float distanceToCenter = HexCoord.Distance(_pointToEvaluate, HexCoord.origin);
        float normalizedDistance = distanceToCenter / mapMaxDistance;
        float weight = 0;
        if (distanceToCenter != 0)
        {
            weight = normalizedDistance * _weights.distanceToCenter;
        }
        return weight;
    }

    public float GetWeightForTraps(HexCoord _pointToEvaluate, AIWeightsTableSO _weights)
    {
        float weight = 0;

        foreach (HexCoord neighbour in _pointToEvaluate.Neighbors())
        {
            if (!myGrid.IsInsideGrid(neighbour))
                continue;

            GFFGridCell nCell = myGrid.GetCell(neighbour);
            if (nCell.celltype == GFFGridCell.CellTypes.WALL)
            {
                weight += _weights.nearAWall;
                // A wall counts once and skips the trap checks for that neighbour.
                continue;
            }

            if (nCell.celltype == GFFGridCell.CellTypes.TRAP_CANT_STAY ||
                nCell.celltype == GFFGridCell.CellTypes.CLIFF ||
                nCell.celltype == GFFGridCell.CellTypes.TRAP_STAY)
            {
                weight += _weights.nearATrap;
            }
        }

        return weight;
    }

    /// <summary>
    /// Creates a new array of points to evaluate by the AI to make the selection of the weights.
    /// </summary>
    /// <param name="_source">Array to create a copy of the array points passed as argument, 
    /// but one position more then I have (source.Length + 1) and then add the fighter to the extra position created.
    /// So we are taking into consideration the actual place where the fighter is in order to allow it to not be mvoed at all from its current place.
    /// </param>
    private HexPathNode[] IncludeFighterPoint(HexPathNode[] _source)
    {
        HexPathNode[] target = new HexPathNode[_source.Length + 1];
        Array.Copy(_source, target, _source.Length);
        // The fighter's own cell is wrapped in a fresh node, since only Location is read from
        // candidates.
        HexPathNode hex = new HexBRPQNode(myAbstractFighter.GetPoint());
        target[_source.Length] = hex;
        return target;
    }

    /// <summary>
    /// If cell debugging mode is on, shows the weight of each cell in the game grid to view the AI decisions in action.
    /// </summary>
    /// <param name="_weights">Cell weights</param>
    /// <param name="_candidateHexPoints">Points candidates to be casted.</param>
    public void DrawCellsWeights(List<float> _weights, HexPathNode[] _candidateHexPoints)
    {
        if (!myGrid.showGrid)
            return;

        for (int i = 0; i < _candidateHexPoints.Length; i++)
        {
            GFFGridCell cell = myGrid.GetCell(_candidateHexPoints[i]);
            cell.DrawWeight(_weights[i]);
        }
    }

    /// <summary>
    /// Returns the enemy with the highest weight to be attacked from the given point, or the nearest one if none can be attacked.
    /// </summary>
    private AbstractFighter GetFavouriteEnemy(HexCoord _bestPoint, bool _isPlayer)
    {
        float maxPointWeight = float.MinValue;
        AbstractFighter favouriteEnemy = null;

        AbstractFighter[] fighters = CombatManager.Instance.GetFighters(!_isPlayer, null, false, false);
        for (int i = 0; i < fighters.Length; i++)
        {
            AbstractFighter enemy = fighters[i];
            if (enemy.Ignore())
                continue;
            // Only enemies attackable from the point can be the favourite. A zero attack weight
            // means out of range.
            float weightPass = GetWeightsForAttackToEnemy(_bestPoint, enemy, attackWeightsTable);
            // The enemy cannot be attacked from this point.
            if (weightPass == 0) 
                continue;
            float pointWeight = GetEnemyQualityWeight(_bestPoint, enemy, attackWeightsTable);
            pointWeight += weightPass;
            if (pointWeight > maxPointWeight)
            {
                maxPointWeight = pointWeight;
                favouriteEnemy = enemy;
            }
        }

        if (favouriteEnemy == null)
        {
            //Try to find nearest enemy
            favouriteEnemy = GetNearestEnemyExludingIgnoredOnes(fighters);
        }

        return favouriteEnemy;
    }

    /// <summary>
    /// Get the nearest enemy excluding the enemies being IGNORED as they cannot be attacked at all and 
    /// thus, cannot be the AI options. That is the reason why this method is excluding the units being IGNORED.
    /// </summary>
    public AbstractFighter GetNearestEnemyExludingIgnoredOnes(AbstractFighter[] _enemies)
    {
        _enemies = Array.FindAll(_enemies, x => !x.Ignore());
        AbstractFighter nearestEnemy = myGrid.GetNearestEnemy(myAbstractFighter, _enemies);
        return nearestEnemy;
    }

    /// <summary>
    /// The fixed seed tag ties this AI's random calls to one named stream.
    /// </summary>
    static NewFighterAI()
    {
        seedID = "NewFighterAI";
    }
}
