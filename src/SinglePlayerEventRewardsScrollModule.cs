/*
 * Lists the chained match's stages that carry a special reward, filling the templates in stage
 * order and hiding any left unused.
 */
using UnityEngine;

public partial class SinglePlayerEventRewardsScrollModule : MonoBehaviour {

	public void Initialize(SerializableLiveEvent liveEvent)
	{
		// Counts the templates filled so far, so reward cards stay packed with no gaps between
		// them.
		int modulesWithReward = 0;

		SerializableChainedMatch chainedMatch = liveEvent.GetChainedMatch();
		var eventData = GameFSM.gameData.GetLiveEventData(liveEvent.GetEventDataID());

		for(int i = 0; i < chainedMatch.stages.Length; i++)
		{
			if(chainedMatch.stages[i].hasSpecialReward)
			{
				// For example, with stageIndex 2 and rewards on stages 1 and 4, the first card
				// shows as earned and the second does not.
				bool isEarned = eventData.stageIndex >= i;

				templates[modulesWithReward].gameObject.SetActive(true);
				templates[modulesWithReward].Initialize(chainedMatch.stages[i].specialReward, i, isEarned);

				modulesWithReward++;

			}
		}

		for(int i = modulesWithReward; i < templates.Length; i++)
			templates[i].gameObject.SetActive(false);
	}
}
