/*
 * Handles a fighter's death during combat: it updates the per-side kill and remaining counters,
 * plays a crowd sound, records the round in which the fighter died, and moves to the last-death
 * state once either side has no fighters left.
 */
using System;
using System.Collections;
using static FSM;
using UnityEngine;

public partial class CombatManager : MonoBehaviour
{
	public partial class CombatState : FSMState
	{
        static readonly float INITIAL_DELAY = 1.4f;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void HandleOnKill(GameObject _who)
		{
			AbstractFighter fighter = _who.GetComponent<AbstractFighter>();
			// The handler unsubscribes itself, so later OnKill events from this fighter's life
			// module no longer reach it.
			fighter.MyLifeModule.OnKill -= HandleOnKill;

            if (fighter.IsPlayer)
            {
                TotalPlayerKilledFighters++;
                RemainingPlayerFighters--;

				SoundManager.Instance.Play2DSound(crowdBoo, SoundManager.SoundMangerAudiomixers.INGAME);
				// Player deaths go to deadAttackerFighters and enemy deaths to
				// deadDefenderFighters, keyed by fighter id with the round index as value; the
				// ContainsKey check keeps the first recorded round when an id repeats.
				if (!myOwner.deadAttackerFighters.ContainsKey(fighter.GetFighterId()))
				{
					myOwner.deadAttackerFighters.Add(fighter.GetFighterId(), CombatManager.Instance.RoundIndex);
				}
            }
            else
            {
				TotalEnemyKilledFighters++;
				RemainingEnemyFighters--;

				SoundManager.Instance.Play2DSound(crowdCheers, SoundManager.SoundMangerAudiomixers.INGAME);
				if (!myOwner.deadDefenderFighters.ContainsKey(fighter.GetFighterId()))
				{
					myOwner.deadDefenderFighters.Add(fighter.GetFighterId(), CombatManager.Instance.RoundIndex);
				}

				AchievementCombats.AddEnemyDead(fighter);
            }

            // The enemy side is checked first, so if both counters reach zero on the same kill,
            // the player is treated as the winner and gameOver is false.
            if (RemainingEnemyFighters == 0)
            {
                LastDeathState nextState = myOwner.lastDeathState;
                Hashtable table = new Hashtable();
                table.Add("gameOver", false);
                ChangeState(nextState, table);
            }
            else if (RemainingPlayerFighters == 0)
            {
                LastDeathState nextState = myOwner.lastDeathState;
                Hashtable table = new Hashtable();
                table.Add("gameOver", true);
                ChangeState(nextState, table);
            }
        }
	}
}
