/*
 * Shows a count badge for multiplayer items that need the player's attention. It recounts on scene
 * initialisation, on each MultiplayerManager refresh and when the app resumes. The count is the
 * number of outdated events plus one for a season result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventsNotificationBadge : MonoBehaviour 
{
	private void Awake()
	{
		GameFSM.SceneInitialized += new GameFSM.OnInitializeHandler(GameFSM_SceneInitialized);
        // The refresh callback is static, so it is removed in OnDestroy to stop calls into a
        // destroyed badge.
        MultiplayerManager.OnRefresh = (Action)Delegate.Combine(MultiplayerManager.OnRefresh, new Action(Refresh));
	}

	private void OnDestroy()
	{
		GameFSM.SceneInitialized -= new GameFSM.OnInitializeHandler(GameFSM_SceneInitialized);
        MultiplayerManager.OnRefresh = (Action)Delegate.Remove(MultiplayerManager.OnRefresh, new Action(Refresh));
	}

	private void OnApplicationPause(bool _paused)
	{
		// Only resuming triggers a recount, and only once game data exists.
		if(_paused == true)
			return;
		
		if(GameFSM.gameData != null)
			Refresh();
	}
	
	private void Refresh()
	{
		// Unity makes a destroyed component compare equal to null, so a late static callback does
		// nothing.
		if(this == null)
			return;
		
		int badges = 0;
		
		if(MultiplayerEventsController.Instance != null)
		{
			badges = MultiplayerEventsController.Instance.GetOutdadedEvents();
		}
		
		if(MultiplayerManager.Instance != null)
		{
			// The last score is only read here. For example, an old score of 90, a minimum of 100
			// and a current score of 120 count as crossing into a result and add one badge.
			int oldScore = PlayerPrefs.GetInt("MP_LAST_SCORE", 0);
			int newScore = MultiplayerManager.Instance.Score;
			
			bool seasonsHasEnded = false;
			int minScory = MultiplayerManager.Instance.MinScore;
			if(MultiplayerManager.Instance.SeasonHasEnded)
			{
				seasonsHasEnded = true;
			}
			else if(oldScore < minScory && newScore >= minScory)
			{
				seasonsHasEnded = true;
			}
			
			if(seasonsHasEnded)
				badges++;
		}

		// A zero count hides the badge entirely rather than showing 0.
		if(badges > 0)
		{
            badget.gameObject.SetActive(true);
            quantityLabel.text = badges.ToString();
        }
		else
		{
            badget.gameObject.SetActive(false);
        }
	}
	
	private void GameFSM_SceneInitialized(UserInfo _userInfo)
	{
		if(CityManager.Instance == null)
			return;
		
		Refresh();
	}
}
