/*
 * Boosts one stat of the executer each time a qualifying fighter dies. With boostWhenAllyDie set,
 * only same-side deaths count; otherwise only opposing ones do. Banners never count. deadCounter
 * tracks qualifying deaths, and the stat factor is 1 + (Action.value - 1) × deadCounter.
 */
using System;
using UnityEngine;

public class FighterDiesBoostAction : PassiveActionController
{
    public FighterStatSO stat;
    public bool boostWhenAllyDie;
    private int deadCounter;

	public override void StartExecutingAction(Action _callback)
	{
		base.StartExecutingAction(_callback);
		AbstractFighter.OnKilled += AbstractFighter_OnKilled;
	}

	private void OnDestroy()
	{
		// The kill subscription is removed only on destroy.
		AbstractFighter.OnKilled -= AbstractFighter_OnKilled;
	}

	private void AbstractFighter_OnKilled(AbstractFighter _killedFighter)
	{
		bool counts = false;
		if (boostWhenAllyDie)
		{
			if (_killedFighter.IsBanner)
			{
				counts = false;
			}
			else
			{
				counts = _killedFighter.IsPlayer == Executer.IsPlayer;
			}
		}
		else
		{
			counts = !_killedFighter.IsBanner && !(_killedFighter.IsPlayer == Executer.IsPlayer);
		}
		if (!counts)
		{
			return;
		}
		deadCounter++;
		if (deadCounter > 0)
		{
			float boostValue = GetBoostValue(deadCounter - 1);
			if (boostValue != 0f)
			{
				// Divide out the previous factor before applying the new one. With Action.value
				// 1.1 on the second death, 1/1.1 is applied and then 1.2.
				Executer.MyStats.ModifyStat(stat.statType, 1f / boostValue);
			}
			float value = GetBoostValue(deadCounter);
			Executer.MyStats.ModifyStat(stat.statType, value);
			Refresh(true);
		}
	}

	private float GetBoostValue(int _quantity)
	{
		if (_quantity < 0)
		{
			_quantity = 0;
		}
		// A negative count is clamped to zero, which gives the neutral factor 1.
		return 1f + (Action.value - 1f) * _quantity;
	}

	public override string GetReadableEffect(bool _positive)
	{
		// Reports the bonus above 1, e.g. 0.2 after two deaths at value 1.1.
		float boostValue = GetBoostValue(deadCounter);
		float bonus = 0f;
		if (boostValue != 0f)
		{
			bonus = boostValue - 1f;
		}
		return bonus.ToString();
	}
}
