/*
 * Builds the end-of-match results screen. Enter records the end time, halves the music volume,
 * halts the turn manager and records the finish. It takes the MatchResult from the replay or from
 * MatchsFactory.EndMatch, then moves the camera and notifies OnShowingResults. Next it lines up
 * the local side's fighters between two tagged anchors and hides the other side and all traps.
 * Exit removes the level-up handler and restores the volume, so Enter and Exit must stay paired.
 * HasWon reports the final gameOver, which for replays is recomputed from the stored result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static FSM;
using UnityEngine;

public partial class CombatManager : MonoBehaviour
{
	[Serializable]
	public partial class ShowingResultsState : FSMState
	{
		/// <summary>
		/// Holds the volume from before Enter halved it, so Exit can put it back.
		/// </summary>
		private float resultsSavedMusicVolume;
		/// <summary>
		/// Lets Exit restore the volume only after Enter lowered it, and only once per entry.
		/// </summary>
		private bool resultsMusicVolumeLowered;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Init()
        {
            base.Init();
            myOwner = owner as CombatManager;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Enter(Hashtable _parameters)
        {
			base.Enter(_parameters);

            myOwner.combatEndDate = DateTime.Now;

			// Exit removes this subscription; entering twice without an Exit in between would add
			// the handler twice.
			EndGameFighterInfo.OnLevelUp += HandleAnimationLevelUp;
			float savedVolume = SoundManager.Instance.GetMusicVolume();
			resultsSavedMusicVolume = savedVolume;
			resultsMusicVolumeLowered = true;
			// Halves the current volume while this state is active. Exit restores it.
			SoundManager.Instance.SetMusicVolume(savedVolume * 0.5f);

			gameOver = (bool)_parameters["gameOver"];
			bool surrender = false;
			if (_parameters.ContainsKey("surrender"))
				surrender = (bool)_parameters["surrender"];

			// The turn manager is interrupted and disabled only when it has a current step target;
			// otherwise it is left running.
			if (myOwner.TurnsManager.StepTarget != null)
			{
				myOwner.TurnsManager.InterruptCurrentStep(myOwner.TurnsManager.StepTarget, "ShowingResultsState");
				myOwner.TurnsManager.enabled = false;
			}

			RecordVideoManager.Instance.RecordCombatFinish(EXIT_REASON.MATCH_ENDED);

			MatchResult matchResult = null;
			if (myOwner.IsReplayAvailable)
			{
				matchResult = myOwner.ReplayMatchResult;
				myOwner.ReplayManager.StopReplay();

				// For replays, the gameOver parameter is overwritten by the stored result's
				// winner.
				if(matchResult.IAmTheWinner())
				{
					gameOver = false;
				}
				else
				{
					gameOver = true;
				}
			}
			else
			{
				matchResult = MatchsFactory.Instance.EndMatch(myOwner, myOwner.RoundResults, myOwner.MatchSnapshot, gameOver, surrender, (_result) =>
				{
					// When replay recording is on, the EndMatch callback stops the recording and
					// hands it the final result.
					if (myOwner.RecordReplay())
					{
						myOwner.ReplayManager.StopRecording(_result);
					}
				});

				GameFSM.Instance.combatState.lastCombatResult = matchResult;
				EventTracker.Instance.CombatEnd(myOwner, matchResult);
			}

			myOwner.MatchResults = matchResult;

			float showingResultsDuration = myOwner.CombatCamera.GoToShowingResultsState();

			if(myOwner.OnShowingResults != null)
				myOwner.OnShowingResults.Invoke(matchResult, showingResultsDuration);

			AbstractFighter[] playerFighters = myOwner.GetFighters(true, null, false, false);

			GameObject whiteLinePosition = GameObject.FindGameObjectWithTag(fighterPositionLeftAnchorTag);
			GameObject orangeLinePosition = GameObject.FindGameObjectWithTag(fighterPositionRightAnchorTag);

			// If either anchor is missing, Enter stops here: no fighters are arranged, the enemy
			// side and traps stay visible, and the last time-control call is skipped.
			if (whiteLinePosition == null || orangeLinePosition == null)
				return;

			Vector3 sortingLine = whiteLinePosition.transform.position - orangeLinePosition.transform.position;
			float sortingLineMagnitude = sortingLine.magnitude; 
			// Splits the line into one more gap than there are player fighters, so they sit evenly
			// between the ends. For example, an 8-unit line with 3 fighters gives steps of 2,
			// placing them 2, 4 and 6 units from the white anchor.
			float moveAmount = sortingLineMagnitude / (playerFighters.Length + 1);

			MatchResult.RoundResult round = myOwner.RoundResults[myOwner.RoundResults.Count - 1];
			// Takes the last round's results and picks the winners' or losers' dictionary,
			// depending on whether the local user won that round.
			Dictionary<string, MatchResult.FighterResult> fightersResulttDict = round.IAmTheWinner(GameFSM.userSaveGame.GetUserInfo().GetUserId(false)) ? round.winnerFightersResults : round.loserFighterResults;
			int fighterPositionIndex = 0;

			foreach (KeyValuePair<string, MatchResult.FighterResult> kvp in fightersResulttDict)
			{
				AbstractFighter fighter = CombatManager.Instance.GetFighter(kvp.Key, true);
				// Missing or inactive fighters are skipped without using a slot. The spacing still
				// counts every player fighter, so skipped ones leave room at the orange end.
				if (fighter == null || !fighter.gameObject.activeSelf)
				{
					continue;
				}

				// Slot k, counted from zero, is placed (k + 1) steps from the white anchor toward
				// the orange anchor, and each fighter takes the white anchor's rotation.
				Vector3 toPosition = whiteLinePosition.transform.position - sortingLine.normalized * moveAmount * (fighterPositionIndex + 1);
				Quaternion toRotation = whiteLinePosition.transform.rotation;

				fighter.ToShowingResults(matchResult.IAmTheWinner(), toPosition, toRotation);

				fighterPositionIndex++;
			}

			// The opposing side, fetched with false as the first argument, is sent to its
			// disappear state.
			foreach (AbstractFighter fighter in myOwner.GetFighters(false, null, false, false))
			{
				fighter.ToDissapearState(true);
			}

			TrapController[] traps = FindObjectsOfType<TrapController>();
			foreach (TrapController trap in traps)
			{
				trap.StopAndHideTrap(true);
			}

			myOwner.CombatTimeController.GuaranteeNormalTimeAndBlock();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Exit(FSMState _nextState)
		{
			base.Exit(_nextState);
			EndGameFighterInfo.OnLevelUp -= HandleAnimationLevelUp;
			if (resultsMusicVolumeLowered)
			{
				SoundManager.Instance.SetMusicVolume(resultsSavedMusicVolume);
				resultsMusicVolumeLowered = false;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void HandleAnimationLevelUp(string _id)
		{
			AbstractFighter fighter = CombatManager.Instance.GetFighter(_id, false);
			ParticleSystemManager.Instance.Emit(levelUpParticles.gameObject, fighter.transform.position, true);
			// Level-up particles always play; the level-up animation runs only when the player
			// won.
			if (!gameOver)
				fighter.MyAnimator.SetTrigger("doLevelUp");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Update()
        { 
			base.Update();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool HasWon()
        {
			return !gameOver;
		}
 
	}
}
