/*
 * Shows one multiplayer event in a developer list. Awake wires three buttons that act on whichever
 * event and data Initialize stored last. Initialize fills the upload status and up to three
 * fighter IDs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public partial class MultiplayerEventDataDeveloperInfo : MonoBehaviour {

	void Awake()
	{
		createMultiplayerEventDataButton.onClick.AddListener(() =>
		{
			GameFSM.Instance.GoToMultiplayerEventConfig(multiplayerEvent);
		});

		outdateEventButton.onClick.AddListener(() =>
		{
			// The outdate and delete buttons do nothing when there is no event data.
			if (multiplayerEventData != null) multiplayerEventData.ForceOutdate();
		});

		deleteDefensiveConfig.onClick.AddListener(() =>
		{
			if (multiplayerEventData != null) GameFSM.gameData.DeleteMultiplayerEvent(multiplayerEventData.eventId);
		});
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Initialize(MultiplayerEventData _eventData, MultiplayerEvent _event)
	{
		multiplayerEventData = _eventData;

		// All labels are cleared first so a re-initialised row keeps no IDs from earlier data.
		uploadId.text = fighter3Id.text = fighter2Id.text = fighter1Id.text = string.Empty;

		multiplayerEvent = _event;

		// With no data, only the notice is shown and the fighter labels stay empty.
		if (_eventData == null)
		{
			uploadId.text = "NO MULTIPLAYER EVENT DATA CONFIGURED YET";
			return;
		}

		if (!_eventData.IsOutdated(GameFSM.userSaveGame.GetUserInfo(), _event))
        {
			uploadId.text = _eventData.uploadedDate.ToString();
        }
        else
        {
			uploadId.text = "OUTDATED, PLACE FIGHTERS AGAIN";
        }

		// Only the first three fighter configs are shown; with fewer, the remaining labels stay
		// empty.
		if (_eventData.fightersConfig.Count > 0)
		{
			fighter1Id.text = _eventData.fightersConfig[0].fighterId;
		}
		if (_eventData.fightersConfig.Count > 1)
		{
			fighter2Id.text = _eventData.fightersConfig[1].fighterId;
		}
		if (_eventData.fightersConfig.Count > 2)
		{
			fighter3Id.text = _eventData.fightersConfig[2].fighterId;
		}
	}
}
