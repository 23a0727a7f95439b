/*
 * Shows the player's saved team for a multiplayer event and offers a button to change it.
 * Initialize subscribes the two change buttons, disables both when the event is unplayable or has
 * ended, fills the fighter slots from the saved event data, and then lets CheckOutDatedConfig
 * choose which button to show. Close removes the same handlers, so every Initialize needs a
 * matching Close. The blue button opens the team config with no reward. The orange one is shown
 * only for an outdated saved config and also logs a hard-coin reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public partial class MultiplayerEventDetailWindowCurrentTeamModule : MultiplayerEventDetailWindowModuleBase
{
	public override void Initialize(MultiplayerEvent _event, LeagueEvent _leagueEvent = null, MultiplayerEventDetailWindow _window = null)
	{
		base.Initialize(_event, _leagueEvent, _window);
		totalPower.text = "0";
		multiplayerEvent = _event;
		changeBlue.OnClickEvent += ChangeFightersWithoutReward;
		changeOrange.OnClickEvent += ChangeFightersWithReward;
		DateTime? serverTime = TimeManager.Instance.GetServerTime();
		// HasEnded returns a number, and any value above zero counts as ended.
		if (!IsPLayable(multiplayerEvent) || _event.HasEnded(serverTime) > 0.0)
		{
			changeBlue.interactable = false;
			changeOrange.interactable = false;
		}
		InitializeTeam(GameFSM.gameData.SearchMultiplayerEvent(multiplayerEvent.GetName()));
		CheckOutDatedConfig();
	}

	public void InitializeTeam(MultiplayerEventData _eventData)
	{
		// With no saved data for this event, every slot is blanked and disabled.
		if (_eventData == null)
		{
			for (int i = 0; i < fightersInfo.Length; i++)
			{
				fightersInfo[i].Toggle(_toggle: false);
				fightersInfo[i].fighterName.text = string.Empty;
				fightersInfo[i].DisabledFigther();
			}
			return;
		}
		// The bonus is computed once and then passed to every slot.
		Dictionary<StatType, float> globalAccumulatedStatsBonus = GameFSM.gameData.GetGlobalAccumulatedStatsBonus(referenceStats.fighterStats);
		int j = 0;
		// A fighter whose data is no longer found is skipped without using a slot, so j counts
		// filled slots. With three configs, a missing second fighter and three slots, slots 0 and
		// 1 are filled and slot 2 is disabled.
		foreach (MultiplayerEventData.FighterEventConfig fighterConfig in _eventData.fightersConfig)
		{
			// Configs beyond the number of slots are ignored.
			if (j >= fightersInfo.Length)
			{
				break;
			}
			FighterData fighterData = GameFSM.gameData.GetFighter(fighterConfig.fighterId);
			if (fighterData != null)
			{
				fightersInfo[j].Initialize(fighterData, globalAccumulatedStatsBonus, null);
				j++;
			}
		}
		if (j < fightersInfo.Length)
		{
			for (int k = j; k < fightersInfo.Length; k++)
			{
				fightersInfo[k].Toggle(_toggle: false);
				fightersInfo[k].DisabledFigther();
			}
		}
	}

	public void CheckOutDatedConfig()
	{
		MultiplayerEventData multiplayerEventData = GameFSM.gameData.SearchMultiplayerEvent(multiplayerEvent.GetName());
		if (multiplayerEventData == null)
		{
			return;
		}
		// A current config shows only the plain change button; an outdated one swaps in the
		// rewarded button and the warning markers.
		if (!multiplayerEventData.IsOutdated(GameFSM.userSaveGame.GetUserInfo(), multiplayerEvent))
		{
			changeBlue.gameObject.SetActive(true);
			changeOrange.gameObject.SetActive(false);
			exclamationOutDatedInfo.enabled = false;
			OutDatedInfo.enabled = false;
			return;
		}
		changeBlue.gameObject.SetActive(false);
		changeOrange.gameObject.SetActive(true);
		// The reward amount is shown with a leading "+".
		rewardChangeTeam.text = $"+{GameFSM.Instance.hardCoinRewardWhenChangeDefenseTeam}";
		exclamationOutDatedInfo.enabled = true;
		OutDatedInfo.enabled = true;
	}

	public void ChangeFightersWithoutReward(GameObject _target)
	{
		EventTracker.Instance.UIInteraction("Button", "ConfigureButton", "MultiplayerEventDetail");
		GameFSM.Instance.GoToMultiplayerEventConfig(multiplayerEvent);
		GFFWindow.CloseAll(null);
	}

	public void ChangeFightersWithReward(GameObject _target)
	{
		GameFSM.Instance.GoToMultiplayerEventConfig(multiplayerEvent);
		GFFWindow.CloseAll(null);
		// Records the hard-coin amount with the event tracker as a change-defense reward.
		EventTracker.Instance.AddResource(ResourceTypes.HARD_COIN, GameFSM.Instance.hardCoinRewardWhenChangeDefenseTeam, EventTracker.ResourcesEventsTypes.RewardChangeDefense, "MultiplayerEventDetailWindow");
	}

	public override void Close()
	{
		base.Close();
		changeBlue.OnClickEvent -= ChangeFightersWithoutReward;
		changeOrange.OnClickEvent -= ChangeFightersWithReward;
		for (int i = 0; i < fightersInfo.Length; i++)
		{
			fightersInfo[i].Close();
		}
	}
}
