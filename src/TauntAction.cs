/*
 * Taunt skill action that, while it is active, makes each fighter in the list returned by
 * GetFighters(!Executer.IsPlayer) treat the executer as its priority enemy, on top of whatever the
 * base stat boost does. StartExecutingAction sets that priority and subscribes four handlers:
 * combat start, results display, skill application and the executer's death. RemoveAction clears
 * the priority on the same list and removes the same four handlers. Results display and the
 * executer's death both end the action. EvaluateWeightForAI scores the skill for the AI from life
 * comparisons, and returns int.MinValue to rule the skill out.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class TauntAction : StatsBoostAction
{
    /// <summary>
    /// Prefab cloned by MarkEnemy; each call creates a new instance and the field below keeps only
    /// the latest one.
    /// </summary>
    public GameObject enemySelectedMarker;
    /// <summary>
    /// AI threshold on the executer's life percentage: at or below this value EvaluateWeightForAI
    /// rules the skill out.
    /// </summary>
    public float healthToDiscardThisSkillForAI = 0.3f;
    /// <summary>
    /// Minimum lead the executer's life percentage must have over the fighter already prioritized
    /// by the first listed ally before the AI will taunt.
    /// </summary>
    public float nornalizedHealthDiffToIgnoreThisSkillForAI = 0.2f;
    private GameObject enemySelectedMarkerInstance;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);

        SetPriorityTargetOnEnemies();
        // Priority is set again each time a combat starts, so the fighters listed at that point
        // also get the executer as their target.
        CombatManager.OnCombatStarted += CombatManager_CombatStarted;
        CombatManager.Instance.OnShowingResults += CombatManager_Instance_OnShowingResults;
        CombatManager.Instance.SkillsManager.OnSkillApplied += CombatManager_Instance_SkillsManager_OnSkillApplied;
        Executer.MyLifeModule.OnKill += OnExecuterKilled;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void RemoveAction(bool _manual = false, bool _destroyAuto = true)
    {
        base.RemoveAction(_manual, _destroyAuto);

        // Iterates the same GetFighters(!Executer.IsPlayer) list that SetPriorityTargetOnEnemies
        // used, removing the executer as priority from each fighter still listed.
        AbstractFighter[] enemies = CombatManager.Instance.GetFighters(!Executer.IsPlayer);
        AbstractFighter enemy;
        for (int i = 0; i < enemies.Length; i++)
        {
            enemy = enemies[i];
            enemy.MyAI.RemoveEnemyPriority(Executer);
        }

        // Each -= mirrors a += in StartExecutingAction; without them these handlers would still
        // call EndAction after the action was removed.
        CombatManager.OnCombatStarted -= CombatManager_CombatStarted;
        CombatManager.Instance.OnShowingResults -= CombatManager_Instance_OnShowingResults;
        CombatManager.Instance.SkillsManager.OnSkillApplied -= CombatManager_Instance_SkillsManager_OnSkillApplied;
        Executer.MyLifeModule.OnKill -= OnExecuterKilled;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetPriorityTargetOnEnemies()
    {
        AbstractFighter[] enemies = CombatManager.Instance.GetFighters(!Executer.IsPlayer);
        AbstractFighter enemy;
        for (int i = 0; i < enemies.Length; i++)
        {
            enemy = enemies[i];
            enemy.MyAI.SetPriorityEnemy(Executer, true);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void MarkEnemy(AbstractFighter _enemy)
    {
        enemySelectedMarkerInstance = Instantiate(enemySelectedMarker);

        // Parenting with worldPositionStays false and then zeroing localPosition puts the marker
        // at the enemy's transform origin, so it moves with that fighter.
        enemySelectedMarkerInstance.transform.SetParent(_enemy.MyTransform, false);
        enemySelectedMarkerInstance.transform.localPosition = Vector3.zero;
        enemySelectedMarkerInstance.SetActive(true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CombatManager_Instance_OnShowingResults(MatchResult _matchResult, float _animationTime)
    {
        // Showing match results ends the action.
        EndAction();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CombatManager_Instance_SkillsManager_OnSkillApplied(SkillScriptableObject _skill, ActionController _action, bool _isDuplicated, bool _interrupted, bool _inmediate)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CombatManager_CombatStarted(CombatManager _manager)
    {
        SetPriorityTargetOnEnemies();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnExecuterKilled(GameObject _who)
    {
        // Ends the action as soon as the executer is killed.
        EndAction();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        // Example: with the default 0.3, an executer at 0.3 or lower is never chosen to taunt.
        if (_executer.MyLifeModule.GetPercentage() <= healthToDiscardThisSkillForAI)
            return int.MinValue;

        AbstractFighter[] oponents = CombatManager.Instance.GetFighters(_executer.IsPlayer);
        // A list holding a single fighter rules the skill out.
        if (oponents.Length == 1)
            return int.MinValue;

        AbstractFighter priorityTarget = _executer.MyAI.GetPriorityEnemyIfSet();
        // If the executer's own AI already has a priority enemy, taunting is skipped.
        if (priorityTarget != null)
            return int.MinValue;

        AbstractFighter[] allies = CombatManager.Instance.GetFighters(!_executer.IsPlayer);
        if (allies.Length > 0)
        {
            // Only the first fighter of the list is checked; when its AI has a priority enemy set,
            // that fighter is the one compared against.
            AbstractFighter allyWithPrioritySet = allies[0].MyAI.GetPriorityEnemyIfSet();
            if (allyWithPrioritySet != null)
            {
                float healthPercentageDiff = _executer.MyLifeModule.GetPercentage() - allyWithPrioritySet.MyLifeModule.GetPercentage();
                // Example with the default 0.2: executer 0.6 against 0.5 gives 0.1, so the skill
                // is ruled out; against 0.35 the difference is 0.25 and evaluation continues.
                if (healthPercentageDiff < nornalizedHealthDiffToIgnoreThisSkillForAI)
                    return int.MinValue;
            }
        }

        int weight = 0;

        AbstractFighter[] nearAedToTauntTargets = oponents;
        for (int i = 0; i < nearAedToTauntTargets.Length; i++)
        {
            AbstractFighter nearEnemy = nearAedToTauntTargets[i];
            // Skips the executer itself if it appears in the list.
            if (nearEnemy == _executer)
                continue;

            // More than 1.5 times the other fighter's absolute life scores 2, otherwise a higher
            // life percentage scores 1. Example: 300 against 180 gives 300 > 270, so +2.
            if (_executer.MyLifeModule.GetCurrentLife() > nearEnemy.MyLifeModule.GetCurrentLife() * 1.5f)
            {
                weight += 2;
            }
            else if (_executer.MyLifeModule.GetPercentage() > nearEnemy.MyLifeModule.GetPercentage())
            {
                weight += 1;
            }
        }

        int result = 0;
        // Weight is bucketed into 0, 1 or 2: two +2 fighters give 4 → 2, one +2 and one +1 give 3
        // → 1, a single +1 gives 0.
        if (weight >= 4)
            result = 2;
        else if (weight >= 2)
            result = 1;

        return result;
    }
}
