/*
 * Shows one life slot per allowed attempt and hides the rest, with a check on each slot whose
 * attempt has been used.
 */
using UnityEngine;

public partial class SinglePlayerEventLivesModule : MonoBehaviour
{

	public void Initialize(SerializableLiveEvent liveEvent)
	{
		gameObject.SetActive(true);

		var liveAttempts = liveEvent.GetLiveAttemps();
		var eventData = GameFSM.gameData.GetLiveEventData(liveEvent.GetEventDataID());
		// The number of attempts used so far. For example, 3 attempts with 1 life left gives 2, so
		// the first two slots are checked.
		var amount = liveAttempts - eventData.livesLeft;

		// m_templates must hold at least liveAttempts entries.
		for(int i = 0; i < liveAttempts; i++)
		{
			m_templates[i].gameObject.SetActive(true);
			m_templates[i].Initialize(i < amount);
		}

		for(int i = liveAttempts; i < m_templates.Length; i++)
			m_templates[i].gameObject.SetActive(false);
	}

}
