/*
 * Attaches a timed damage condition to a fighter, runs its action objects, and removes it when
 * time runs out or combat events end it. NewCondition either builds a new controller on the target
 * (counters, particles, stat modifiers, action instances, event hooks) or merges the new duration
 * into the one already there for that damage type. Duration is kept as turns and as steps, where
 * one turn is one step per fighter; every turn step start removes a step, and the turn count drops
 * when the steps cross a turn boundary. RemoveCondition undoes everything NewCondition set up and
 * then destroys the component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ConditionController : MonoBehaviour {
    public DamageCondition.DamageConditionSerializable damageModifierValuePair;
    /// <summary>
    /// Copies made from the condition's action prefabs, parented under this controller; they get
    /// the applied, per-turn and removed callbacks and are destroyed on removal.
    /// </summary>
    private readonly List<AbstractDamageConditionAction> conditionActionsInstances = new List<AbstractDamageConditionAction>();
    private GameObject instantiatedParticles;
    private int timeToExpire;
    private int turnsCounter;
    /// <summary>
    /// Steps left, set to turns times fighter count; reaching zero or below ends the condition.
    /// </summary>
    private int stepsCounter;
    /// <summary>
    /// Fighter count taken when counters were last set, used to turn steps back into turns.
    /// </summary>
    private int originalFightersCount;


    public event Action<ConditionController> OnRemoved;
    public event Action<ConditionController, bool> OnUpdated;

    public AbstractFighter Target { get; private set; }
    private AbstractFighter Executer { get; set; }

    /// <summary>
    /// The static events are hooked for every controller from Awake, while the per-target and
    /// CombatManager hooks are only added in NewCondition for new controllers.
    /// </summary>
    void Awake() {
        AbstractFighter.OnKilled += AbstractFighter_OnKilled;
        TurnsManager.OnTurnStepEnds += HandleOnTurnStepEnds;
        TurnsManager.OnTurnStepStarts += HandleOnTurnStepStarts;
    }

    void OnDestroy() {
        TurnsManager.OnTurnStepStarts -= HandleOnTurnStepStarts;
        AbstractFighter.OnKilled -= AbstractFighter_OnKilled;
        TurnsManager.OnTurnStepEnds -= HandleOnTurnStepEnds;
    }

    public static void NewCondition(AbstractFighter _executer, AbstractFighter _target, DamageCondition.DamageConditionSerializable _damageModifierValuePair) {

        // Only one controller per damage type is kept per target; a second application of the same
        // type is merged instead of stacked.
        ConditionController conditionController = _target.GetActiveConditionController(_damageModifierValuePair.damageCondition.damageType);

        bool existingController = conditionController != null;

        ConditionController controller;

        if (!existingController) {

            controller = _target.GetGameObject().AddComponent<ConditionController>();

            controller.damageModifierValuePair = _damageModifierValuePair;

            // The duration is cast to whole turns, so any fraction is dropped.
            controller.timeToExpire = (int)_damageModifierValuePair.GetTime();

            controller.SetCounters(controller.timeToExpire);

            controller.Target = _target;
            controller.Executer = _executer;

        } else {
            controller = conditionController;
        }

        if (!existingController) {

            if (_damageModifierValuePair.damageCondition.damageParticles != null) {

                controller.instantiatedParticles = GameObject.Instantiate(_damageModifierValuePair.damageCondition.damageParticles);

                Transform particleParent = _target.GetHips();

                if (_damageModifierValuePair.damageCondition.particleAttachToHead) {
                    particleParent = _target.GetHead();
                }

                controller.instantiatedParticles.transform.SetParent(particleParent);
                controller.instantiatedParticles.transform.localPosition = Vector3.zero;
            }

            _target.RegisterConditionController(controller);

            // The second argument is 0 both here and when RemoveCondition unregisters, so the two
            // calls match.
            foreach (FighterStatModifierSO.SerializableFighterStatModifier fighterState in _damageModifierValuePair.damageCondition.statModifiers) {
                // RemoveCondition unregisters them.
                _target.MyStats.RegisterStatModifier(fighterState, 0);
            }

            foreach (AbstractDamageConditionAction damageCondition in _damageModifierValuePair.damageCondition.actions) {
                AbstractDamageConditionAction condition = Instantiate(damageCondition);
                condition.transform.SetParent(controller.transform);
                condition.ConditionAppliedAction(_damageModifierValuePair, _executer, _target);
                controller.conditionActionsInstances.Add(condition);
            }

            // Only new controllers subscribe, so merging never adds a second handler.
            controller.Target.OnAttackReceived += controller.HandleOnAttackReceived;

            CombatManager.Instance.OnShowingResults += controller.CombatManager_Instance_OnShowingResults;
            CombatManager.Instance.OnFighterRemoved += controller.CombatManager_Instance_OnFighterRemoved;
        } else {
            controller.MergeControllers(_executer, _target, _damageModifierValuePair);
        }
    }

    void RemoveCondition() {
        if (OnRemoved != null) {
            OnRemoved(this);
        }

        // Actions get their removal callback before the stat modifiers and event hooks are undone.
        foreach (AbstractDamageConditionAction conditionAction in conditionActionsInstances) {
            conditionAction.RemoveCondition(damageModifierValuePair, Executer, Target);
        }

        Target.UnregisterConditionControllers(this);
        foreach (FighterStatModifierSO.SerializableFighterStatModifier fighterState in damageModifierValuePair.damageCondition.statModifiers)
            Target.MyStats.UnregisterStatModifier(fighterState, 0);
        Target.OnAttackReceived -= HandleOnAttackReceived;
        CombatManager.Instance.OnShowingResults -= CombatManager_Instance_OnShowingResults;
        CombatManager.Instance.OnFighterRemoved -= CombatManager_Instance_OnFighterRemoved;

        if(instantiatedParticles != null) {
            Destroy(instantiatedParticles.gameObject);
        }

        foreach (AbstractDamageConditionAction conditionAction in conditionActionsInstances) {
            Destroy(conditionAction.gameObject);
        }

        // Destroys only this component, not the target's GameObject.
        Destroy(this);
    }

    public DamageTypes GetDamageType() {
        return damageModifierValuePair.damageCondition.damageType;
    }

    public void MergeControllers(AbstractFighter _executer, AbstractFighter _target, DamageCondition.DamageConditionSerializable _damageModifierValuePair) {
        // Keeps the longer of the turns left and the new duration, then resets steps for the
        // current fighter count; with 1 turn left and a new duration of 3, the condition runs 3
        // more turns.
        timeToExpire = (int)Mathf.Max(turnsCounter, _damageModifierValuePair.GetTime());
        SetCounters(timeToExpire);

        if(OnUpdated != null) {
            OnUpdated(this, true);
        }
    }

    private void SetCounters(int _totalTurns) {
        turnsCounter = _totalTurns;
        // With 3 turns and 4 fighters this gives 12 steps.
        stepsCounter = turnsCounter * CombatManager.Instance.GetFighters().Length;
        originalFightersCount = CombatManager.Instance.GetFighters().Length;
    }

    public float GetTurns() {
        return turnsCounter;
    }

    public float GetSteps() {
        return stepsCounter;
    }

    private void DecreaseStep() {
        stepsCounter--;

        // The turn check runs before removal so the last turn's actions still fire on the step
        // that empties the counter.
        DecreaseTurnIfNeccesary();

        if (stepsCounter <= 0) {
            RemoveCondition();
        }
    }

    private void DecreaseTurnIfNeccesary() {
        // With 3 turns and 4 fighters (12 steps), 11 steps gives ceil(11/4)=3 and no change; 8
        // steps gives 2, so the turn count drops to 2 and the per-turn actions run.
        int updatedCounter = Mathf.CeilToInt((float)stepsCounter / originalFightersCount);

        if (updatedCounter >= turnsCounter) return;

        turnsCounter--;

        foreach (AbstractDamageConditionAction conditionAction in conditionActionsInstances) {
            conditionAction.ConditionTurnStepAction(damageModifierValuePair, Executer, Target);
        }
        if (OnUpdated != null) {
            OnUpdated(this, false);
        }
    }

    public void DecreaseTurns(int turns) {
        // The absolute value means a negative argument still shortens the condition.
        turns = Mathf.Abs(turns);
        turnsCounter -= turns;
        turnsCounter = Mathf.Clamp(turnsCounter, 0, int.MaxValue);
        // Steps are rebuilt from the reduced turn count and the current fighter count, which drops
        // any partial turn already counted.
        SetCounters(turnsCounter);
        foreach (AbstractDamageConditionAction conditionAction in conditionActionsInstances) {
            conditionAction.ConditionTurnStepAction(damageModifierValuePair, Executer, Target);
        }
        if (OnUpdated != null) {
            OnUpdated(this, false);
        }

        if (stepsCounter <= 0) {
            RemoveCondition();
        }
    }

    private void HandleOnTurnStepStarts(ITurnTarget _target) {
        // Every fighter's turn step counts, not only the target's.
        DecreaseStep();
    }

    private void HandleOnTurnStepEnds(ITurnTarget _target) {
        if (_target == Target) {

        }
    }

    private void AbstractFighter_OnKilled(AbstractFighter _killed) {
        if (_killed == Target) {
            RemoveCondition();
        } else {
            // When another fighter dies, one step per remaining turn is removed; with 2 turns and
            // 8 steps left, steps become 6.
            stepsCounter -= turnsCounter;
        }
    }

    private void HandleOnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage) {
        // Traps, walls and damage conditions do not cancel a condition, so one condition's damage
        // cannot end another.
        if (damageModifierValuePair.damageCondition.cancelOnAttacked) {
            switch (_attackType) {
                case AttackTypes.TRAP:
                    break;
                case AttackTypes.WALL:
                    break;
                default:
                    if (_attackType != AttackTypes.DAMAGE_CONDITION) {
                        RemoveCondition();
                    }
                    break;
            }
        }
    }

    private void CombatManager_Instance_OnShowingResults(MatchResult _matchResult, float _animationTime) {
        // The condition is cleared when match results are shown.
        RemoveCondition();
    }

    public float GetTime() {
        return turnsCounter;
    }

    private void CombatManager_Instance_OnFighterRemoved(AbstractFighter _fighter, bool _isPlayer) {
        // A removed target ends the condition the same way a killed one does.
        if (_fighter == Target)
            RemoveCondition();
    }
}
