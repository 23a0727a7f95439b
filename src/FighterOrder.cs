/*
 * Turns soft attack orders from the shared SoftOrderSystem into changes in the owning fighter's
 * behaviour during combat. Giving or removing an order always updates the fighter's AI enemy
 * priority. During the fighter's own turn, if the turn isn't already interrupted and the fighter
 * can be interrupted, it also breaks off a move or attack step and sends the fighter back to
 * target selection. Handlers for step end, death and removal delete orders from the shared system.
 * The fighter is cached in Awake and the order system in Start, so the order methods rely on Start
 * having run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Settworks.Hexagons;
using UnityEngine;

public class FighterOrder : MonoBehaviour
{
    /// <summary>
    /// Raised by GiveAttackEnemyOrder unless the order duplicates the current one. The bool is true
    /// only when the fighter's running move or attack step was redirected.
    /// </summary>
    public static event Action<AbstractFighter, AbstractFighter, bool> OrderReceived;

    AbstractFighter m_myFighter = null;
    SoftOrderSystem m_orderSystem = null;

    /// <summary>
    /// Step number that the cached candidateMovPoints belong to. It starts at -1 and is compared
    /// against the turns manager's StepCount.
    /// </summary>
    int candidateMovPointsStepStamp = -1;
    HexPathNode[] candidateMovPoints = null;

    private void Awake()
    {
        m_myFighter = GetComponent<AbstractFighter>();
    }

    private void Start()
    {
        m_orderSystem = CombatManager.Instance.SoftOrderSystem;
    }

    private void OnEnable()
    {
        AbstractFighter.OnKilled += OnKilled;
        // CombatManager.Instance is used here without the null check that OnDisable applies when
        // unsubscribing.
        CombatManager.Instance.OnFighterRemoved += OnFighterRemoved;
        TurnsManager.OnTurnStepEnds += TurnsManagerOnOnTurnStepEnds;
    }

    private void OnDisable()
    {
        AbstractFighter.OnKilled -= OnKilled;
        if(CombatManager.Instance != null)
        {
            CombatManager.Instance.OnFighterRemoved -= OnFighterRemoved;
        }
        TurnsManager.OnTurnStepEnds -= TurnsManagerOnOnTurnStepEnds;   
    }

    public void GiveAttackEnemyOrder(AbstractFighter enemy)
    {
        SoftOrderSystem.OrderData order;
        bool immediateChange = false;
        bool canBeInterrupted = false;
        bool orderAdded = false;
        HexCoord newPosToIncreaseMovPoints = new HexCoord();

        //Check Does not have the order already
        if (m_orderSystem.HasOrder(m_myFighter, out order) && order.Enemy == enemy) 
            return;

        m_myFighter.MyAI.SetPriorityEnemy(enemy, false);
        immediateChange = m_myFighter.IsMyTurn();
        // A turn that is already interrupted is left alone, and the order then only changes the AI
        // priority.
        bool interruptedInTurn = CombatManager.Instance.TurnsManager.Interrupted;        

        canBeInterrupted = CanBeInterrupted();
        orderAdded = false;
        // Redirection happens only when all three conditions hold. Otherwise the new priority
        // takes effect the next time the AI selects a target.
        if(immediateChange && !interruptedInTurn && canBeInterrupted)
        {
            //If unit is moving or attacking adapt to the new situation
            bool isMoving = IsMoving();
            bool hasToChangeAttack = HasToChangeAttackTarget(enemy);
            if (isMoving || hasToChangeAttack)
            {
                orderAdded = true;

                //Set target to attack (change position to attack / move in the direction of the enemy)
                if (hasToChangeAttack)
                {
                    m_myFighter.InterruptStep(m_myFighter, "Order while attacking");
                    m_myFighter.ChangeStateSelectingTarget();
                }
                else if(isMoving)
                {
                    // The destination and extra movement points are computed before the step is
                    // interrupted. Selection then starts toward the cell chosen for the new enemy.
                    newPosToIncreaseMovPoints = CalculateNewDestinationAndAddMovPoints(enemy);
                    m_myFighter.InterruptStep(m_myFighter, "Order while moving");
                    m_myFighter.ChangeStateSelectingTarget(newPosToIncreaseMovPoints);
                }
            }
        }

        if (OrderReceived != null)
            OrderReceived(m_myFighter, enemy, orderAdded);
    }

    public void RemoveAttackEnemyOrder(AbstractFighter enemy, bool otherOrderAdded)
    {
        bool immediatelyChange = false;
        bool interruptedInTurn = false;

        bool difOrderAdded = otherOrderAdded;

        m_myFighter.MyAI.RemoveEnemyPriority(enemy);

        //If another order with an enemy was added we will not interrupt
        if (difOrderAdded)
            return;

        immediatelyChange = m_myFighter.IsMyTurn();
        interruptedInTurn = CombatManager.Instance.TurnsManager.Interrupted;

        bool canBeInterrupted = CanBeInterrupted();
        if (immediatelyChange && !interruptedInTurn && canBeInterrupted)
        {
            //Interruption may be not needed if it will be immediately changed to new target
            bool isMoving = IsMoving();
            bool hasToChangeAttack = HasToChangeAttackTarget(enemy);
            if (isMoving || hasToChangeAttack)
            {
                m_myFighter.InterruptStep(m_myFighter, "Order Removed");
                //Return to natural States
                StartCoroutine(DelayedGoToSelectingTarget());
            }
                
        }
    }

    /// <summary>
    /// Waits for the end of the frame, then enters target selection aimed at the given hex.
    /// </summary>
    IEnumerator DelayedGoToSelectingTarget(HexCoord hexCoord)
    {
        yield return new WaitForEndOfFrame();
        m_myFighter.ChangeStateSelectingTarget(hexCoord);
    }

    IEnumerator DelayedGoToSelectingTarget()
    {
        yield return new WaitForEndOfFrame();
        m_myFighter.ChangeStateSelectingTarget();
    }

    public void GetRechableEnemiesForOrder(ref List<bool> enemiesAtReach)
    {
    }

    /// <summary>
    /// Compares the path's node count, not its PathCost, with movement points plus one. With 4
    /// points, a 5-node path counts as reachable and a 6-node path does not. A null or empty path
    /// means unreachable.
    /// </summary>
    bool CanReachEnemy(AbstractFighter enemy, int costOfMovingInEnemyArea, int totalMovementPoints)
    {
        HexPathNode[] pathArray = null;

        bool canReach = false;

        //Ask for a path to the player position
        pathArray = m_myFighter.MyGrid.GetAStarPath(m_myFighter, enemy.GetPoint(),
            Color.blue, costOfMovingInEnemyArea);

        if(pathArray != null && pathArray.Length > 0)
        {
            canReach = pathArray.Length <= (totalMovementPoints + 1);
        }

        return canReach;
    }

    HexCoord CalculateNewDestinationAndAddMovPoints(AbstractFighter enemy)
    {
        int stepCount = CombatManager.Instance.TurnsManager.StepCount;
        // Candidate points are fetched from the AI once per turn step. Further orders in the same
        // step reuse that array.
        if(candidateMovPointsStepStamp != stepCount)
        {
            candidateMovPointsStepStamp = stepCount;
            candidateMovPoints = m_myFighter.MyAI.SelectTargetCandidatePoints;
        }

        bool canUseGangWeight = false;
        bool usedGangWright = false;
        // Positive weights are scored against a list holding only the ordered enemy, so the chosen
        // cell is weighted toward reaching that enemy.
        List<float> positiveValues = m_myFighter.MyAI.GetPositiveWeights(candidateMovPoints,
            m_myFighter.MyAI.attackWeightsTable, new List<AbstractFighter>() { enemy }, false,
            out canUseGangWeight, out usedGangWright);
        List<float> negativeValues = m_myFighter.MyAI.GetNegativeWeights(candidateMovPoints,
    m_myFighter.MyAI.attackWeightsTable);

        bool isDefHex = false;
        HexCoord bestCell = m_myFighter.MyAI.GetCellFromWeights(candidateMovPoints, positiveValues,
            negativeValues, ref isDefHex);

        int costOfMovingInEnemyArea = (int)m_myFighter.GetStatValue(StatType.NEAR_ENEMY_MOVEMENT_COST);

        //Ask for a path to the player position
        HexPathNode[] pathArray = m_myFighter.MyGrid.GetAStarPath(m_myFighter, bestCell,
            Color.blue, costOfMovingInEnemyArea);

        if(pathArray != null && pathArray.Length > 0)
        {
            // The last node's PathCost is the cumulative cost of the whole route, including the
            // extra cost of moving near enemies.
            int totalPointsOnPath = pathArray[pathArray.Length - 1].PathCost;
            int totalMovementPoints = m_myFighter.GetConsumableStatPoints(StatType.MOVEMENT_POINTS);
            // The delta is one more than the shortfall. A path cost of 7 with 5 points gives (7 -
            // 5) + 1 = 3, and a cost of 3 with 5 points gives -1. Without a path, points are
            // unchanged but bestCell is still returned.
            int pointsToIncrease = (totalPointsOnPath - totalMovementPoints) + 1;
            m_myFighter.ModifyConsumableStatPoints(StatType.MOVEMENT_POINTS, pointsToIncrease);
        }

        return bestCell;
    }

    bool CanBeInterrupted()
    {
        // Both must hold: the fighter reports itself interruptible, and it is not in the middle of
        // a skill.
        bool canBeInterrupted = m_myFighter.CanBeInterrupted();
        bool isExecuting = m_myFighter.IsExecutingASkill();

        return canBeInterrupted && !isExecuting;
    }

    bool IsMoving()
    {
        return m_myFighter.Fsm.GetCurrentState() == m_myFighter.movingState;
    }

    bool IsAttacking()
    {
        bool isAttacking = m_myFighter.Fsm.GetCurrentState() == m_myFighter.fightingState;
        return isAttacking;
    }

    /// <summary>
    /// Returns true only while attacking, and only if the ordered enemy is within ATTACK_RANGE hex
    /// distance of the fighter. With range 1 and the enemy 2 hexes away it returns false, so an
    /// attacking fighter keeps its current attack.
    /// </summary>
    bool HasToChangeAttackTarget(AbstractFighter orderEnemy)
    {
        bool isAttacking = IsAttacking();
        if (!isAttacking)
            return false;

        bool canReachNewEnemy = false;
        int stepsToAttack = (int)m_myFighter.GetStatValue(StatType.ATTACK_RANGE);
        foreach (AbstractFighter enemy in CombatManager.Instance.GetFighters(!m_myFighter.IsPlayer, 
            null, false, false))
        {
            int tileDistance = HexCoord.Distance(m_myFighter.GetPoint(), enemy.GetPoint());
            if (tileDistance <= stepsToAttack)
            {
                if (enemy == orderEnemy)
                {
                    canReachNewEnemy = true;
                    break;
                }
            }
        }

        return canReachNewEnemy;
    }

    /// <summary>
    /// Runs in every FighterOrder instance for each step end. It acts on the target fighter rather
    /// than m_myFighter, so several instances may look up the same target's order. A target that
    /// isn't an AbstractFighter throws InvalidCastException at the cast.
    /// </summary>
    void TurnsManagerOnOnTurnStepEnds(ITurnTarget target)
    {
        switch (m_orderSystem.GetEndOrderMode())
        {
            case SoftOrderSystem.OrderEndMode.EndOfTurn:

                AbstractFighter fighterEndTurn = (AbstractFighter)target;
                SoftOrderSystem.OrderData orderEndTurn = null;
                int stepCount = CombatManager.Instance.TurnsManager.StepCount;                
                if (m_orderSystem.HasOrder(fighterEndTurn, out orderEndTurn))
                {
                    m_orderSystem.RemoveOrder(orderEndTurn);
                }

                break;
            case SoftOrderSystem.OrderEndMode.OrderFulfilled:

                AbstractFighter fighterEndFulfilled = (AbstractFighter)target;
                SoftOrderSystem.OrderData orderEndFulfilled = null;
                if (m_orderSystem.HasOrder(fighterEndFulfilled, out orderEndFulfilled))
                {
                    // In this mode an order survives step ends until it has been fulfilled at
                    // least once.
                    if (orderEndFulfilled.FulfilledCount > 0)
                        m_orderSystem.RemoveOrder(orderEndFulfilled);
                }

                break;
            // NeverEnd and UserControlled leave orders in place; other code has to remove them.
            case SoftOrderSystem.OrderEndMode.NeverEnd:
                break;
            case SoftOrderSystem.OrderEndMode.UserControlled:
                break;
            default:
                break;
        }
    }

    void OnKilled(AbstractFighter killedFighter)
    {
        //The one that was killed is me. I am removing the order immediately becase i am not current fighter and will no have the chance
        if (killedFighter == m_myFighter)
        {
            m_orderSystem.RemoveAllOrders(killedFighter);
        }
        //The one that was killed is an enemy. I have to remove my order if it targeted that enemy
        else if(killedFighter.IsPlayer != m_myFighter.IsPlayer)
        {
            SoftOrderSystem.OrderData myOrderData;
            // Only an enemy-type order aimed at the killed fighter is removed. Other orders,
            // including those against other enemies, stay.
            if (m_orderSystem.HasOrder(m_myFighter, out myOrderData) && myOrderData.OrderType == OrderTargetType.Enemy
                && myOrderData.Enemy == killedFighter)
            {
                m_orderSystem.RemoveOrder(myOrderData);                
            }
        }
    }

    /// <summary>
    /// The side flag is not used. Any removal of this fighter clears all its orders, the same as
    /// its death in OnKilled.
    /// </summary>
    void OnFighterRemoved(AbstractFighter fighterRemoved, bool _isplayer)
    {
        if (fighterRemoved == m_myFighter)
        {
            m_orderSystem.RemoveAllOrders(fighterRemoved);
        }
    }
}
