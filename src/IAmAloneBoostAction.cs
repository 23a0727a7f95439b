/*
 * Returns 1 + Action.value for each fighter by which the enemy side outnumbers the executer's
 * side, or 1 when it does not.
 */
using UnityEngine;

public class IAmAloneBoostAction : CompanayBoostAction
{
    protected override float GetFinalValue()
    {
        float finalValue = 0;
        AbstractFighter[] count = CombatManager.Instance.GetFighters(Executer.IsPlayer);
        AbstractFighter[] enemies = CombatManager.Instance.GetFighters(!Executer.IsPlayer);
        int quantity = enemies.Length - count.Length;
        // A negative difference becomes 0, so a smaller enemy side gives factor 1.
        quantity = Mathf.Clamp(quantity, 0, Mathf.Abs(quantity));

        if (quantity != 0)
        {
            finalValue = 1 + Action.value * quantity;

        }
        else
        {
            finalValue = 1;
        }
        return finalValue;
    }
}
