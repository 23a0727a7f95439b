/*
 * Runs once a side has lost its last fighter. Enter stops the AI director, disables the combat
 * camera FSM, ends the ongoing match and tells listeners the outcome. It then schedules the move
 * to NextRoundState and plays a win animation on the surviving side. Enter needs a bool under
 * "gameOver" and reads an optional "surrender" that defaults to false; DelayedStateChange later
 * forwards both. The camera FSM is disabled on Enter and re-enabled on Exit, so the two must stay
 * paired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static FSM;
using UnityEngine;

public partial class CombatManager : MonoBehaviour
{
	[Serializable]
	public partial class LastDeathState : FSMState
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LastDeathState() { }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Init()
        {
            base.Init();
            // Every other method reads myOwner, so Init must run before Enter.
            myOwner = owner as CombatManager;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Enter(Hashtable _parameters)
        {
			base.Enter(_parameters);

			// The key must hold a bool: a missing entry comes back as null, and unboxing null to
			// bool throws.
			gameOver = (bool)_parameters["gameOver"];

			surrender = false;
			if (_parameters.ContainsKey("surrender"))
				surrender = (bool)_parameters["surrender"];

			myOwner.skillsAIDirector.StopAllAndReset();
			myOwner.CombatCamera.Fsm.enabled = false;

			myOwner.CombatTimeController.GuaranteeNormalTimeAndBlock();

			OnGoingMatchController.Instance.EndOnGoingMatch();
			
			// Passes whether the player side won this round, which is the inverse of gameOver.
			bool thereAreMoreRounds = myOwner.ThereAreMoreRounds(!gameOver);

			if(myOwner.OnLastDeathState != null)
				myOwner.OnLastDeathState.Invoke(gameOver, surrender, thereAreMoreRounds);

			// A surrender or a final round waits 2.5 s before leaving; otherwise it waits 1.5 s.
			// For example, a normal round with more rounds to come moves on after 1.5 s.
			if (surrender || !thereAreMoreRounds)
			{
				myOwner.StartCoroutine(DelayedStateChange(2.5f, surrender));
			}
			else
			{
				myOwner.StartCoroutine(DelayedStateChange(1.5f, surrender));
			}

			AbstractFighter[] winners = null;

			// When gameOver is true the player lost, so the enemy side (first argument false)
			// celebrates; otherwise the player side does.
			if (gameOver)
			{
				winners = CombatManager.Instance.GetFighters(false, null, true, false);
			}
			else
			{
				winners = CombatManager.Instance.GetFighters(true, null, true, false);
			}

			foreach (var item in winners)
			{
				// Fighters with any active condition are left out of the celebration.
				if (!item.IsSomeConditionActive())
				{
					Celebration(item);
				}
			}
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
            myOwner.CombatCamera.Fsm.enabled = true;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        IEnumerator DelayedStateChange(float _delay, bool _surrender)
        {
            yield return new WaitForSeconds(_delay);

            NextRoundState nextState = myOwner.nextRoundState;
            Hashtable table = new Hashtable();
            // gameOver is read from the field when the delay ends, while surrender comes from the
            // argument captured when the coroutine started.
            table.Add(NextRoundState.GAME_OVER_PARAM_KEY, gameOver);
            table.Add(NextRoundState.SURRENDER_PARAM_KEY, _surrender);
            ChangeState(nextState, table);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void Celebration(AbstractFighter _fighter)
		{
			// Dead fighters are skipped. Every other fighter gets the "win" trigger, whatever
			// state layer 0 of its animator is in.
			if (_fighter.IsDead())
				return;

            AnimatorStateInfo animatorStateInfo = _fighter.MyAnimator.GetCurrentAnimatorStateInfo(0);
            if (animatorStateInfo.IsTag("IdleAnimationStateTag"))
            {
                _fighter.MyAnimator.SetTrigger("win");
            }
            else
            {
                _fighter.MyAnimator.SetTrigger("win");
            }
        }

	}
}
