using System;
using UnityEngine;

public partial class ClanWarsManager
{
	/// <summary>
	/// Changes the state of the clan wars.
	/// </summary>
	private void ChangeClanWarsState(ClanWarState _newState)
	{
		// Setting the same state again is a no-op, so OnStateChange never fires with equal old and
		// new states and the multiplayer event is not rebuilt.
		if (_newState == ClanWarState)
		{
			return;
		}

		ClanWarState oldState = ClanWarState;
		ClanWarState = _newState;
		
		// None is never copied into the saved data, so a pause or cancel keeps the last real state
		// there for CheckIfWarHasToBeFinished to inspect on the next start.
		if (clanWarsData != null && ClanWarState != ClanWarState.None)
		{
			clanWarsData.clanWarState = ClanWarState;
		}

		// Runs before OnStateChange so listeners already see the event dates for the new state.
		InitializeClanWarMultiplayerEvent(_newState);

		Log("New ClanWarState: {0} ---> {1}", oldState, _newState);
		if (OnStateChange != null)
		{
			OnStateChange(oldState, ClanWarState);
		}
	}

	/// <summary>
	/// Pauses the clan wars. This method is called by the OnApplicationPause.
	/// </summary>
	private void PauseClanWars()
	{
		if (clanWarsData != null)
		{
			// The saved data is flagged for a fresh download before dropping to None, so the next
			// details request after resuming reloads from the server.
			clanWarsData.ForceDownloadClanWarsDetails();
			ChangeClanWarsState(ClanWarState.None);
		}
	}

	private void InitializeClanWarMultiplayerEvent(ClanWarState _clanWarState)
	{
		if (_clanWarState == ClanWarState.InPreview || _clanWarState == ClanWarState.InWar)
		{
			float clanWarDurationHours = 0;
			if (_clanWarState == ClanWarState.InWar)
			{
				clanWarDurationHours = clanWarDurationInHours;
			}
			else if (_clanWarState == ClanWarState.InPreview)
			{
				clanWarDurationHours = clanWarPreviewDurationInHours;
			}

			// Both phases count from warStartedAt; with a 24 hour war and a 2 hour preview the
			// InWar end is start plus 24 hours and the InPreview end is start plus 2 hours.
			DateTime dateStart = clanWarsData.serverDetails.extraData.warStartedAt;
			DateTime dateEnd = dateStart.AddHours((double)clanWarDurationHours);

			ClanWarMultiplayerEvent clanWarEvent = LoadClanWarsMultiplayerEvent();
			clanWarEvent.previewDate = dateStart.ToString();
			clanWarEvent.startDate = dateStart.ToString();
			clanWarEvent.endDate = dateEnd.ToString();
		}
	}

	public void StartClanWarMultiplayerMatch(ClanWarsCapturePoint _clanWarCapturePoint)
	{
		ClanWarMultiplayerEvent clanWarEvent = LoadClanWarsMultiplayerEvent();
		clanWarEvent.SetClanWarCapturePoint(_clanWarCapturePoint);
		clanWarMatchmaking.LaunchClanWarMatchmaking(_clanWarCapturePoint);
	}

	public void CreateNewClanWarsData()
	{
		// The new object replaces the saved game data and the local field together, so both always
		// point at the same instance.
		ClanWarsData newClanWarsData = new ClanWarsData();
		GameFSM.gameData.clanWarsData = newClanWarsData;
		clanWarsData = GameFSM.gameData.clanWarsData;
	}

	public bool CanPlayClanWar()
	{
		return GetCurrentClanTier() != ClanTier.CANT_PLAY;
	}

	public bool HasPreviousClanWars()
	{
		return GameFSM.gameData.previousClanWarsData != null && GameFSM.gameData.previousClanWarsData.clanWarState == ClanWarState.Ended;
	}

	public void RemoveClanWarData()
	{
		GameFSM.gameData.clanWarsData = null;
		// Previous war data is dropped only when it is an Ended war.
		if (HasPreviousClanWars())
		{
			GameFSM.gameData.previousClanWarsData = null;
		}
	}

	/// <summary>
	/// Cancels the clan wars.
	/// </summary>
	public void CancelClanWars()
	{
		if(Clan.HasClan)
		{
			Log("CancelClanWars");
			// The server is told to cancel only while searching or in war; the local reset below
			// runs for any state as long as the user has a clan.
			if (ClanWarState == ClanWarState.Searching || ClanWarState == ClanWarState.InWar)
			{
				string teamId = Clan.Current.teamId;
				GFFOnlineManager.Instance.ClanWarsCancelMatchmaking(teamId, (_succeded) => {
					Log("Clan wars canceled: {0}", _succeded);
				});
			}

			ClanWarGraph = null; // Reset because we won't need it.
			clanWarGraphConfigured = false;	// Reset because we won't need it.
			CreateNewClanWarsData();
			ChangeClanWarsState(ClanWarState.None);
		}
	}

	/// <summary>
	/// Resets the and clean clan war.
	/// </summary>
	public void ResetAndCleanClanWar()
	{
		isStartingAClanWars = false;
		isFinishingClanWars = false;
		isInitializing = false;
		initialized = false;
		// Set to true so no end-of-war notice is shown for data that has just been wiped.
		endClanWarNotificated = true;
		isRequestingClanWarDetails = false;
		clanWarGraphConfigured = false;
		timeLeft = -1f;
		timeToUpdateScore = 0f;
		heartBeatCounter = 0f;
		Instance.RemoveClanWarData();
		ChangeClanWarsState(ClanWarState.None);
	}

	/// <summary>
	/// Gets the clan wars data. 
	/// </summary>
	public ClanWarsData GetClanWarData()
	{
		return clanWarsData;
	}

	/// <summary>
	/// Gets the time left of the current Clan wars in seconds.
	/// </summary>
	public float TimeLeftInSeconds()
	{
		return timeLeft;
	}

	/// <summary>
	/// Gets the preview state time left in seconds.
	/// </summary>
	/// <returns>The preview time left in seconds.</returns>
	public float TimePreviewLeftInSeconds()
	{
		float totalWarInSecs = clanWarDurationInHours * 3600f;
		float previewInSecs = clanWarPreviewDurationInHours * 3600f;
		float warTimeElapsedInSecs = totalWarInSecs - timeLeft;

		return (previewInSecs - (warTimeElapsedInSecs));
	}

	/// <summary>
	/// Gets the previous clan war data.
	/// </summary>
	public ClanWarsData GetPreviousClanWarData()
	{
		return GameFSM.gameData.previousClanWarsData;
	}
}
