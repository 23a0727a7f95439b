/*
 * Fills in attack results by success count before the base tables run: defense can block or
 * counter, and both sides award flee points.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class DualFighter : AbstractFighter
{
	#region implemented abstract members of AbstractFighter
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void CheckDefenseResultTable (ref AbstractFighter.AttackResult _attackResult){
		_attackResult.attackType = AttackTypes.COUNTER;
		int successes = _attackResult.successes;
		// Defense successes are negative: -1 blocks, -2 and -3 counter with no flee points, -4 and
		// -5 give 1 and 2, and any other value, including 0 or below -5, counters with 3.
		switch (successes) {
		case -1:
			_attackResult.attackType = AttackTypes.BLOCK;
			break;
		case -2:
			_attackResult.attackType = AttackTypes.COUNTER;
			break;
		case -3:
			_attackResult.attackType = AttackTypes.COUNTER;
			break;
		case -4:
			_attackResult.attackType = AttackTypes.COUNTER;
			_attackResult.fleePoints = 1;
			break;
		case -5:
			_attackResult.attackType = AttackTypes.COUNTER;
			_attackResult.fleePoints = 2;
			break;
		default:
			_attackResult.attackType = AttackTypes.COUNTER;
			_attackResult.fleePoints = 3;
			break;
		}
		base.CheckDefenseResultTable(ref _attackResult);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void CheckAttackResultTable (ref AbstractFighter.AttackResult _attackResult){
		int successes = _attackResult.successes;
		// 1 success sets no flee points; 2, 3, 4 give 1, 2, 3; any other count, even 0 or
		// negative, gives 3 plus one attack point.
		switch (successes) {
		case 1:
			break;
		case 2:
			_attackResult.fleePoints = 1;
			break;
		case 3:
			_attackResult.fleePoints = 2;
			break;
		case 4:
			_attackResult.fleePoints = 3;
			break;
		default:
			//5 o mas exitos
			_attackResult.fleePoints = 3;
			ModifyConsumableStatPoints(StatType.ATTACK_POINTS, 1);
			break;
		}
		base.CheckAttackResultTable(ref _attackResult);
	}
	#endregion
}
