/*
 * Fills a season combat window from a chained match and live event, showing carnival weapons, the
 * current and total combat counts, a daily-combat status and a countdown refreshed every second.
 * Initialize subscribes to the daily-combat reset event. The reset handler unsubscribes, stops the
 * timer and runs Initialize again. OnDestroy removes the subscription, the timer and the spawned
 * weapons.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public partial class SeasonCombatWindowFrame : MonoBehaviour {

	public void Initialize(SerializableChainedMatch _chainedMatch, SerializableLiveEvent _event, string _eventId)
    {
		// This subscription is removed again in OnDestroy, and in OnSeasonDailyCombatReset before
		// that handler re-runs Initialize.
		LiveEventManager.Instance.OnSeasonEventDailyCombatReset += OnSeasonDailyCombatReset;

        chainedMatch = _chainedMatch;

		eventId = _eventId;
		liveEvent = _event;

		if(liveEvent.ThereIsACanival())
		{
			string[] weaponsPath = liveEvent.GetCarnival().GetThemeWeaponsPaths();
			
			for(int i = 0; i < weaponsPath.Length; i++)
				InstantiateAndInitializeWeapons(weaponsPath[i]);;
			
			itemsName.SetKey(liveEvent.GetCarnival().GetWindowItemsName());
		}

		var eventData = GameFSM.gameData.GetLiveEventData(eventId);

		// stageIndex is zero-based, so index 0 is shown as combat 1.
		combatsCounter.text = (eventData.stageIndex + 1).ToString();

        totalCombats.text = _chainedMatch.stages.Length.ToString();

		if(GameFSM.gameData.IsEventCompleted(eventId))
			dailyCombatsText.SetKey(DAILY_COMBATS_FINISH_KEY);
		else
			dailyCombatsText.SetKey(DAILY_COMBATS_RESET_KEY);
		
		eventDescription.SetKey(liveEvent.GetDescKey());

		// Runs UpdateTimer at once and then every second until CancelInvoke stops it.
		InvokeRepeating("UpdateTimer", 0.0f,1.0f);
	}

	public void OnDestroy()
	{
		LiveEventManager.Instance.OnSeasonEventDailyCombatReset -= OnSeasonDailyCombatReset;

		for (int i = 0; i < garbage.Count; i++)
			Destroy(garbage[i]);

		CancelInvoke("UpdateTimer");
	}

	public void UpdateTimer()
	{
		// While the event can only be previewed and has not started, the daily countdown is
		// hidden.
		if(liveEvent.CanBePreviewed() && !liveEvent.HasStarted())
		{
			dayliCombatsGameObject.SetActive(false);
			return;
		}

		dayliCombatsGameObject.SetActive(true);

		// The cast throws if the event's matches are not a SerializableLiveMatchesRandom.
		var matches = (SerializableLiveMatchesRandom)liveEvent.GetLiveMatches();
		var t = matches.GetCurrentTimeLeftToResetDailyCombats(liveEvent);
		
		dailyCombatsTimer.text = GetPendingTime(t);
	}

	/// <summary>
	/// Days appear only when nonzero, and the other units are padded to two digits. For example,
	/// 90061 seconds gives "1d 01h 01m 01s" and 59 seconds gives "00h 00m 59s".
	/// </summary>
	public string GetPendingTime(double _seconds)
    {
		TimeSpan t = TimeSpan.FromSeconds(_seconds);

        string answer = string.Empty;
		int d = t.Days;
		
		if (d > 0)
			answer = d + "d ";
		
		int h = t.Hours;
        if (h < 10)
            answer += "0";
		answer += h + "h ";

		if (t.Minutes < 10)
			answer += "0";
		
		answer += t.Minutes + "m ";

        if (t.Seconds < 10)
            answer += "0";
        answer += t.Seconds + "s";

        return answer;
    }

	public void OnSeasonDailyCombatReset()
	{
		// Unsubscribing first stops the Initialize call below from adding a second handler.
		LiveEventManager.Instance.OnSeasonEventDailyCombatReset -= OnSeasonDailyCombatReset;

		CancelInvoke("UpdateTimer");

		Initialize(chainedMatch, liveEvent, eventId);
	}

	public void InstantiateAndInitializeWeapons(string weaponPath)
	{
		// The template is active only while it is cloned, so the copy starts active and the
		// template stays hidden.
		weaponTemplate.gameObject.SetActive(true);

		SeasonEventMerchantWindowWeapons weapon = UnityEngine.Object.Instantiate(weaponTemplate);
		
		weapon.transform.SetParent (weaponTemplate.transform.parent);
		weapon.transform.localPosition = Vector3.zero;
		weapon.transform.localScale = Vector3.one;

		weapon.Initialize(weaponPath);

		garbage.Add(weapon.gameObject);
		weaponTemplate.gameObject.SetActive(false);
	}

}
