/*
 * Forces extra successful attacks: once initialized, it hooks the executer's success calculation,
 * and the first Action.value calculations each return exactly 1 success. After that it sets
 * attackDone and passes the real count through. EndAction unhooks the handler only if the action
 * has not already finished.
 */
using System;
using UnityEngine;

public class ExtraAttackActiveController : ModifyConsumablePointsAction
{
    private int attacksCounter;

    public override void InitializeAction(ActionController.SerializableAction _action, int level, AbstractFighter _executer, AbstractFighter _target, Vector3 _targetPosition = default(UnityEngine.Vector3))
    {
        base.InitializeAction(_action, level, _executer, _target, _targetPosition);

        Executer.OnSuccesesCalculated += Executer_OnSuccesesCalculated;
    }

    protected override void EndAction()
    {
        if (!HasFinished())
        {
            Executer.OnSuccesesCalculated -= Executer_OnSuccesesCalculated;
        }

        base.EndAction();
    }

    private int Executer_OnSuccesesCalculated(int _currentSuccess, AbstractFighter _target)
    {
        int newValue;

        // For example, with a value of 2, the first two calls return 1 and the third sets
        // attackDone.
        if (attacksCounter < Action.value)
        {
            attacksCounter++;

            newValue = 1;
        }
        else
        {
            attackDone = true;
            newValue = _currentSuccess;
        }

        return newValue;
    }
}
