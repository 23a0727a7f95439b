/*
 * Applies a multiplicative stat boost from the executer to the target while both stay within the
 * skill's hex area. On start it subscribes to kill and fighter-removal events, computes the
 * stacked effect once and multiplies the target's stat by one plus that effect. RemoveAction
 * divides the same factor back out and unsubscribes. Each frame, when the executer or the target
 * is the current step target, their hex distance is compared with the area for the current level,
 * and the action ends if the distance is larger.
 */
using Settworks.Hexagons;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AreaBoostAction : PassiveActionController
{
    public StatType statTypeToModify;
    public StackSkillMultiplicatorTable stackMultiplicator;
    private TurnsManager turnManager;
    /// <summary>
    /// The stacked effect is captured at start so that removal reverts exactly what was applied,
    /// even if other stacks have changed since.
    /// </summary>
    private float appliedEffect;

    public AreaBoostAction() { }

    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);

        Executer.MyLifeModule.OnKill += Executer_MyLifeModule_OnKill;
        Target.MyLifeModule.OnKill += Target_MyLifeModule_OnKill1;
        // maybe someone from my team died (the target), we need to remove this effect
        CombatManager.Instance.OnFighterRemoved += CombatManager_Instance_OnFighterRemoved;
        turnManager = CombatManager.Instance.TurnsManager;

        appliedEffect = GetEffect(true);
        float effect = 1f + appliedEffect;

        Target.MyStats.ModifyStat(statTypeToModify, effect);
    }

    protected override void RemoveAction(bool _manual, bool _autoDestroy = true)
    {
        //end the effect
        float effect = appliedEffect;
        // Undoes the multiplier applied at start, e.g. a 0.2 effect applied x1.2 is reverted by
        // x(1/1.2). Uses the value stored when the effect was applied.
        float revertedtStValue = 1f / (1f + effect);

        Target.MyStats.ModifyStat(statTypeToModify, revertedtStValue);

        base.RemoveAction(_manual, _autoDestroy);
        Executer.MyLifeModule.OnKill -= Executer_MyLifeModule_OnKill;
        Target.MyLifeModule.OnKill -= Target_MyLifeModule_OnKill1;
        // maybe someone from my team died (the target), we need to remove this effect
        CombatManager.Instance.OnFighterRemoved -= CombatManager_Instance_OnFighterRemoved;
    }

    protected override void Update()
    {
        base.Update();

        if (HasFinished()) return;

        if (turnManager == null)
            turnManager = CombatManager.Instance.TurnsManager;

        if (turnManager == null)
            return;

        int level = GetLevel();
        float actarea = PassiveSkillSO.GetArea(level);

        if (Executer == null)
        {
            EndAction();
            return;
        }

        // Range is re-checked only while the executer or the target is the step target, so other
        // fighters' turns leave the boost untouched.
        AbstractFighter f = turnManager.StepTarget as AbstractFighter;
        if (f != null)
        {
            //If someone from my team is playing, we check things
            if (f == Executer || f == Target)
            {
                float distance = HexCoord.Distance(Executer.GetPoint(), Target.GetPoint());
                if (distance > actarea)
                {
                    //Remove the effect, he is too far away
                    EndAction();

                }
            }
        }
    }

    void Executer_MyLifeModule_OnKill(GameObject _who)
    {
        EndAction();
    }

    void Target_MyLifeModule_OnKill1(GameObject _who)
    {
        RemoveAction(true);
    }

    private void CombatManager_Instance_OnFighterRemoved(AbstractFighter _fighter, bool _isPlayer)
    {
        if (_fighter == Executer || _fighter == Target)
        {
            RemoveAction(false);
        }

    }

    public override string GetReadableEffect(bool _positive)
    {
        float value = GetEffect(_positive);

        return value.ToString();
    }

    private float GetEffect(bool _positive)
    {
        // Every instance of this skill on the target is ranked by absolute value and scaled by the
        // table's multiplicator for its rank. The other instances are multiplied into totalVal and
        // this one goes into myVal. Example: values 0.3 and 0.2 with multiplicators 1 and 0.5,
        // this being the 0.2 one, give myVal 1.1 and totalVal 1.3. The positive result is then
        // 1.43 - 1 = 0.43 and the negative one is 0.3.
        List<AreaBoostAction> actions = CombatManager.Instance.SkillsManager.GetAllPassiveSkills(Target, PassiveSkillSO).Cast<AreaBoostAction>().ToList();

        float totalVal = 1;
        float myVal = GetValue();
        actions = actions.OrderByDescending(x => Mathf.Abs(x.GetValue())).ToList();

        for (int i = 0; i < actions.Count; i++)
        {
            float mul = stackMultiplicator.GetMultiplicator(i);
            if (actions[i] == this)
            { myVal = 1f + (actions[i].GetValue() * mul); }
            else
            {
                totalVal *= (1f + (actions[i].GetValue() * mul));
            }
        }

        float effect = _positive ? totalVal * myVal : totalVal;

        return effect - 1;
    }

    private float GetValue()
    {
        int level = GetLevel();
        ActionController.SerializableAction action = PassiveSkillSO.GetAcion(level);
        // Turns the level's multiplier into a fraction, so 1.25 becomes 0.25.
        return action.value - 1;
    }

    private int GetLevel()
    {
        return Level;
    }
}
