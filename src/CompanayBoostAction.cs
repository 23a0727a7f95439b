/*
 * Boosts one stat of the executing fighter by a factor that grows with the number of fighters
 * returned for its side, and keeps that factor current as fighters are added, removed or killed.
 * finalValue holds the factor now applied, so each recalculation first divides it out with its
 * reciprocal and then applies the new one. Combat manager subscriptions last from start until
 * removal or disable, while the kill subscription is dropped on disable or destroy.
 */
using System;
using UnityEngine;

public class CompanayBoostAction : PassiveActionController
{
    public FighterStatSO stat;
    public bool alliesIncreaseEffect;
    private float finalValue;

	public override void StartExecutingAction(Action _callback)
	{
		base.StartExecutingAction(_callback);
		CombatManager.Instance.OnFighterAdded += HandleOnFighterAdded;
		CombatManager.Instance.OnFighterRemoved += HandleOnFighterRemoved;
		AbstractFighter.OnKilled += HandleOnKilled;
		CalculateBoostBasedOnAllues();
	}

	private void OnDestroy()
	{
		AbstractFighter.OnKilled -= HandleOnKilled;
	}

	protected override void RemoveAction(bool _manual, bool _autoDestroy = true)
	{
		base.RemoveAction(_manual, _autoDestroy);
		CombatManager.Instance.OnFighterAdded -= HandleOnFighterAdded;
		CombatManager.Instance.OnFighterRemoved -= HandleOnFighterRemoved;
		// A zero finalValue means no factor has been applied yet, so there is nothing to undo and
		// no division by zero.
		if (finalValue != 0f)
		{
			Executer.MyStats.ModifyStat(stat.statType, 1f / finalValue);
		}
	}

	private void OnDisable()
	{
		if (CombatManager.Instance != null)
		{
			CombatManager.Instance.OnFighterAdded -= HandleOnFighterAdded;
			CombatManager.Instance.OnFighterRemoved -= HandleOnFighterRemoved;
		}
		AbstractFighter.OnKilled -= HandleOnKilled;
	}

	private void HandleOnFighterRemoved(AbstractFighter _fighter, bool _isPlayer)
	{
		if (_fighter == Executer)
		{
			return;
		}
		bool favourable = false;
		if (alliesIncreaseEffect)
		{
			// With alliesIncreaseEffect set, losing an opposing fighter is reported as favourable;
			// otherwise losing a same-side fighter is.
			favourable = _fighter.IsPlayer != Executer.IsPlayer;
		}
		else
		{
			favourable = _fighter.IsPlayer == Executer.IsPlayer;
		}
		CalculateBoostBasedOnAllues();
		Refresh(favourable);
	}

	private void HandleOnFighterAdded(AbstractFighter _fighter, bool _isPlayer)
	{
		if (_fighter == Executer)
		{
			return;
		}
		CalculateBoostBasedOnAllues();
		// An added fighter counts as favourable exactly when alliesIncreaseEffect is set,
		// whichever side it joins.
		Refresh(alliesIncreaseEffect);
	}

	private void HandleOnKilled(AbstractFighter _fighter)
	{
		if (_fighter == Executer)
		{
			return;
		}
		bool favourable = false;
		if (alliesIncreaseEffect)
		{
			favourable = _fighter.IsPlayer != Executer.IsPlayer;
		}
		else
		{
			favourable = _fighter.IsPlayer == Executer.IsPlayer;
		}
		CalculateBoostBasedOnAllues();
		Refresh(favourable);
	}

	protected virtual void CalculateBoostBasedOnAllues()
	{
		// Example with Action.value 0.1: three fighters give 1.3; after one dies, 1/1.3 is applied
		// and then 1.2, leaving a net 1.2.
		if (finalValue != 0f)
		{
			Executer.MyStats.ModifyStat(stat.statType, 1f / finalValue);
		}
		finalValue = GetFinalValue();
		Executer.MyStats.ModifyStat(stat.statType, finalValue);
	}

	public override string GetReadableEffect(bool _positive)
	{
		// Gives the bonus above the neutral 1, recomputed from the current fighters, e.g. 0.3 for
		// three fighters at value 0.1.
		return (GetFinalValue() - 1f).ToString();
	}

	protected virtual float GetFinalValue()
	{
		AbstractFighter[] fighters = CombatManager.Instance.GetFighters(Executer.IsPlayer, Executer);
		// An empty list yields 1, a factor that leaves the stat unchanged.
		if (fighters.Length == 0)
		{
			return 1f;
		}
		return 1f + Action.value * fighters.Length;
	}
}
