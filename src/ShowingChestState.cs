/*
 * Decides on entry whether a reward chest is shown before the match exits. A replay exits at once.
 * A multi-chest result logs the event, moves the camera into its multi-chest view and starts a
 * delayed display. A single chest is shown only when there are saveable random rewards and the
 * local user won; otherwise the match exits. Chest display waits for 70% of the camera animation,
 * then places the chest at a tagged anchor and passes it to OnShowingChest listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static FSM;
using UnityEngine;

public partial class CombatManager : MonoBehaviour
{
	[Serializable]
	public partial class ShowingChestState : FSMState
    {
        /// <summary>
        /// Found once in Init by searching the scene; it stays null if the scene has no such
        /// object.
        /// </summary>
        public MultiChestsAnchors MultiChestsAnchors { get; private set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Init()
        {
            base.Init();
            myOwner = owner as CombatManager;
            MultiChestsAnchors = FindObjectOfType<MultiChestsAnchors>();
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

			if (myOwner.IsReplayAvailable)
			{
                myOwner.Exit(EXIT_REASON.MATCH_ENDED, false, false);
			}
			else
			{
				if (myOwner.MatchResults.multiChests)
				{
					EventTracker.Instance.MultiChestOpened(myOwner.MatchSnapshot);
					float animationDuration = myOwner.CombatCamera.GoToShowingChestState(true);
					// The chest appears before the camera move finishes; a 2 s animation, for
					// example, gives a 1.4 s wait.
					myOwner.StartCoroutine(ShowChestAfter(animationDuration * 0.7f));
				}
				else
				{
					// Both conditions are needed: a winner with no saveable rewards, or a loser
					// who has rewards, exits straight away.
					bool showChest = myOwner.MatchResults.randomRewardsRegistry.saveableRewards.Count > 0 && myOwner.MatchResults.IAmTheWinner();
					if (showChest)
					{
						float animationDuration = myOwner.CombatCamera.GoToShowingChestState(false);
						myOwner.StartCoroutine(DelayedShowChest(animationDuration * 0.7f));
					}
					else
					{
						myOwner.Exit(EXIT_REASON.MATCH_ENDED, false, false);
					}
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		IEnumerator DelayedShowChest(float _delay)
		{
			yield return new WaitForSeconds(_delay);

			// If no object carries the anchor tag, no chest is created, singleChest is left
			// unchanged and listeners are not notified.
			GameObject chestPositionAnchor = GameObject.FindGameObjectWithTag(chestPositionAnchorTag);

			if (chestPositionAnchor != null)
			{
				ChestController chest = Instantiate(chestPrefab);
				chest.transform.position = chestPositionAnchor.transform.position;
				chest.transform.rotation = chestPositionAnchor.transform.rotation;

				// Stores the spawned chest in singleChest, which is the same chest passed to
				// OnShowingChest listeners.
				singleChest = chest;

				if(myOwner.OnShowingChest != null)
					myOwner.OnShowingChest.Invoke(myOwner.MatchResults, chest, _delay);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		IEnumerator DelayedShowMultiChests(float _delay)
		{
			yield return new WaitForSeconds(_delay);

			// Waits one more frame after the delay, then notifies listeners with a null chest,
			// since several chests are involved.
			yield return null;

			if(myOwner.OnShowingChest != null)
            {
				myOwner.OnShowingChest.Invoke(myOwner.MatchResults, null, _delay);
            }
        }
    }
}
