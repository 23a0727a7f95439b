/*
 * Grows one fighter stat as hits pile up during combat. Depending on boostOnDamageReceived, it
 * counts either attacks the executer lands on enemies or attacks it receives. Handlers are hooked
 * when combat starts and removed in RemoveAction. Each counted hit applies the reciprocal of the
 * previous factor to the stat, then applies the new, larger factor.
 */
using System;
using UnityEngine;

public partial class HitBoostAction : PassiveActionController
{
    public FighterStatSO stat;
    public bool boostOnDamageReceived;
    public float clampMaxValue = float.MaxValue;
    /// <summary>
    /// Number of counted hits, which drives the factor computed in GetNewValue.
    /// </summary>
    private int attacksCounter;

    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);
        CombatManager.OnCombatStarted += CombatManager_OnCombatStarted;
    }

    private void OnDestroy()
    {
        CombatManager.OnCombatStarted -= CombatManager_OnCombatStarted;
    }

    private void CombatManager_OnCombatStarted(CombatManager _combatManager)
    {
        // The enemy side is the side opposite Executer.IsPlayer, so these handlers watch every
        // opponent and keep only hits made by the executer.
        if (!boostOnDamageReceived)
        {
            AbstractFighter[] enemies = CombatManager.Instance.GetFighters(!Executer.IsPlayer);
            for (int i = 0; i < enemies.Length; i++)
            {
                AbstractFighter enemy = enemies[i];

                // Removing before adding keeps a single handler per fighter if combat starts more
                // than once.
                enemy.OnAttackReceived -= HandleOnAttackReceivedInEnemies;
                enemy.OnAttackReceived += HandleOnAttackReceivedInEnemies;
            }
        }
        else
        {
            Executer.OnAttackReceived -= HandleOnAttackReceived;
            Executer.OnAttackReceived += HandleOnAttackReceived;
        }
    }

    /// <summary>
    /// Unhooks the handlers for the mode chosen by boostOnDamageReceived, along with the
    /// combat-start hook.
    /// </summary>
    protected override void RemoveAction(bool _manual, bool _autoDestroy = true)
    {
        base.RemoveAction(_manual, _autoDestroy);

        if (!boostOnDamageReceived)
        {
            AbstractFighter[] fighters = CombatManager.Instance.GetFighters(!Executer.IsPlayer);
            for (int i = 0; i < fighters.Length; i++)
            {
                AbstractFighter fighter = fighters[i];
                fighter.OnAttackReceived -= HandleOnAttackReceivedInEnemies;
            }
        }

        CombatManager.OnCombatStarted -= CombatManager_OnCombatStarted;

        if (boostOnDamageReceived)
            Executer.OnAttackReceived -= HandleOnAttackReceived;
    }

    private void HandleOnAttackReceived(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
    {
        // Wall and trap hits are ignored, and every other attack type counts.
        if(_attackType != AttackTypes.WALL)
        {
            if (_attackType != AttackTypes.TRAP)
            {
                IncreaseAttacks();
                Refresh();
            }
        }
    }

    private void HandleOnAttackReceivedInEnemies(AbstractFighter _other, AttackTypes _attackType, float _totalDamage)
    {
        // Counts only when _other is the executer.
        if (_attackType != AttackTypes.WALL && _attackType != AttackTypes.TRAP && _other == Executer)
        {
            IncreaseAttacks();
            Refresh();
        }
    }

    private void IncreaseAttacks()
    {
        attacksCounter++;

        // From the second hit on, the factor one step lower is removed first. With Action.value
        // 0.1, hit 1 applies 1.1, and hit 2 applies 1/1.1 and then 1.2.
        if (attacksCounter > 1)
        {
            float previousValue = GetNewValue(-1);
            Executer.MyStats.ModifyStat(stat.statType, 1 / previousValue);
        }

        float newValue = GetNewValue();

        // A factor of 1 or less, such as from a zero Action.value or a clamp at 1, is not applied.
        if (newValue > 1)
        {
            Executer.MyStats.ModifyStat(stat.statType, newValue);
        }
    }

    override public string GetReadableEffect(bool _positive)
    {
        // Shows the bonus above 1, for example 0.2 after two hits at 0.1.
        return (GetNewValue() - 1).ToString();
    }

    private float GetNewValue(int _offset = 0)
    {
        int attacks = boostOnDamageReceived ? attacksCounter : attacksCounter;

        // Stops the -1 offset from taking the count below zero when nothing has been counted yet.
        if (attacks == 0 && _offset == -1)
            _offset = 0;

        float newValue = 1 + ((attacks + _offset) * Action.value);
        // The whole factor is clamped, so with clampMaxValue 1.3 and value 0.1 it stays at 1.3
        // from the third hit on.
        newValue = Mathf.Clamp(newValue, 0, clampMaxValue);

        return newValue;
    }
}
