/*
 * Drives the window for a single-player live event with limited lives. Open loads the event and
 * its saved progress, picks a WindowMode from start and end times, join state, lives left and
 * completion, and ChangeState shows the matching module and buttons. SetTimer repeats every
 * second, counting down to the start or end of the event, and reopens or closes the window when
 * time runs out. Combat and continue buttons charge resources through callbacks; if the player
 * cannot pay, a hard-currency window opens and, on success, the same paths run. Claiming a reward
 * opens the rewards window, whose close either restarts the event or marks it claimed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class SinglePlayerEventWithLivesWindow : GFFWindow
{
    public void OnEnable()
	{
		base.OnEnable();

		// Paired with the removal in OnDisable, so the claim button only reaches this window while
		// it is enabled.
		m_claimRewardButton.OnClickEvent += OnClaimReward;
		// Removing before adding keeps exactly one subscription on the shared stage info window,
		// which outlives this window, so repeated enables do not stack handlers; it is removed
		// in OnDisable, so the background is applied only while this window is enabled.
		MapHud.Instance.stageInfoWindow.OnOpen -= OnOpenInfoStageWindow;
		
        MapHud.Instance.stageInfoWindow.OnOpen += OnOpenInfoStageWindow;
    }

    public void OnDisable() {
        // Mirrors OnEnable, dropping both subscriptions so neither handler runs while the window
        // is disabled.
        base.OnDisable();
        m_claimRewardButton.OnClickEvent -= OnClaimReward;
        MapHud.Instance.stageInfoWindow.OnOpen -= OnOpenInfoStageWindow;
    }

    public void Open(SerializableLiveEvent liveEvent, SinglePlayerEventMissionButton singlePlayerEventButton) 
	{
		base.Open ();
		// Open is called again from SetTimer, RestoreLives and OpenWindow, so any running repeat
		// is cancelled first; otherwise a second SetTimer schedule would stack on the old one.
		base.CancelInvoke ("SetTimer");
		DisableHud ();
        m_liveEvent = liveEvent;
        m_liveEventData = GameFSM.gameData.GetLiveEventData(m_liveEvent.GetEventDataID());
        m_singlePlayerEventMissionButton = singlePlayerEventButton;

        // Runs before the chained module and stage lookup, which both read
        // playerHqLevelWhenJoined.
        CheckHqLevel();

        m_titleModule.Initialize(m_liveEvent);
        m_offersButton.Initialize();

        InitializeChainedModule(); 
		m_rewards.Initialize(m_liveEvent);

		// Later checks override earlier ones: a joined player with no lives gets a continue mode,
		// and isCompleted overrides that. For example, livesLeft 0 with isCompleted true ends as
		// ClaimReward. A finished event closes and returns before ChangeState.
		if(!m_liveEvent.HasStarted())
		{
			m_windowMode = WindowMode.Preview;

			SetTimer();
			InvokeRepeating("SetTimer", 0f, 1);
		}
		else if(m_liveEvent.HasStarted() && !m_liveEvent.HasFinished())
        {
            m_windowMode = WindowMode.InProgress;

			if (m_liveEventData.joined)
			{
				// GoToCombat and GetSceneName both use this stage number.
				m_nextStageNumber = m_liveEvent.GetChainedMatch().GetNextStageIndex(m_liveEventData.stageIndex, m_liveEventData.playerHqLevelWhenJoined);

				if (m_liveEventData.livesLeft <= 0)
				{
					if (m_liveEventData.hasRewardToBeClaimed)
					{
						m_windowMode = WindowMode.NeedToContinueAndClaimReward;
					}
					else
					{
						m_windowMode = WindowMode.NeedToContinue;
					}
				}

				if (m_liveEventData.isCompleted)
				{
					m_windowMode = WindowMode.ClaimReward;
				}
			}
			else
			{
				// A player who has not joined always starts from stage 0.
				m_windowMode = WindowMode.PreJoin;
				m_nextStageNumber = 0;
			}
            
			SetTimer();
			InvokeRepeating("SetTimer", 0f, 1);
        }
        else
        {
            Close ();
            return;
        }

        ChangeState();
    }

    public override void Close (bool _withAnimation = true) 
	{
		base.Close (_withAnimation);
		CancelInvoke ("SetTimer");
		EnabledHud ();
    }

    void ChangeState() 
	{
		// Hiding every button first means each state handler only has to switch on its own
		// buttons.
		DeactivateAllButtons();

		switch(m_windowMode) 
		{
			case WindowMode.Preview:
				PreviewState();
				break;
			case WindowMode.PreJoin:
				PreJointState();
				break;
			case WindowMode.ClaimReward:
				ClaimReward();
				break;
			case WindowMode.InProgress:
				InProgress();
				break;
			case WindowMode.NeedToContinue:
				NeedToContinue();
				break;
			case WindowMode.NeedToContinueAndClaimReward:
				NeedToContinueAndClaimReward();
				break;
			default:
				// Any WindowMode without a handler fails loudly here.
				throw new ArgumentOutOfRangeException();
		}
    }

    void PreviewState()
	{
		DeactivateAllButtons();
		InitializeInfoModule();
    }

    void PreJointState() 
	{
		InitializeInfoModule();
        InitializeCombatButton();
    }

    void InProgress()
	{
		InitializeLivesModule();
		InitializeCombatButton();
	}

    void NeedToContinueAndClaimReward()
	{
		DeactivateAllButtons();
		m_claimRewardButton.gameObject.SetActive(true);
		InitializeLivesModule();
		InitializeContinueButton();
	}

    void NeedToContinue()
	{
		DeactivateAllButtons();
		InitializeLivesModule();
		InitializeContinueButton();
    }

    void ClaimReward()
	{
		DeactivateAllButtons();
		InitializeLivesModule();
		m_claimRewardButton.gameObject.SetActive(true);
    }

	private void InitializeChainedModule()
	{
		// Stays 0 unless the player joined and the event has a data ID.
		int stageOnTimeOfJoin = 0;

		if (m_liveEventData.joined)
		{
			string eventDataID = m_liveEvent.GetEventDataID();

			if (!string.IsNullOrEmpty(eventDataID))
			{
				stageOnTimeOfJoin = m_liveEvent.GetChainedMatch().GetNextStageIndex(m_liveEventData.stageIndex, m_liveEventData.playerHqLevelWhenJoined);
			}
		}

		// A completed event passes one past the stage on record, so a next stage index of 2 gives
		// 3.
		if (m_liveEventData.isCompleted)
		{
			m_chainedModule.Initialize(m_liveEvent.GetChainedMatch(), stageOnTimeOfJoin + 1, 0, true,m_liveEventData.playerHqLevelWhenJoined);
		}
		else
		{
			m_chainedModule.Initialize(m_liveEvent.GetChainedMatch(), stageOnTimeOfJoin, 0, true,m_liveEventData.playerHqLevelWhenJoined);
		}
	}

	private void InitializeLivesModule() 
	{
		// The lives module and the info module are never shown together.
		m_infoModule.SetActive (false);
		m_livesModule.Initialize (m_liveEvent);
	}

	private void InitializeInfoModule() 
	{
		m_livesModule.gameObject.SetActive(false);
        m_infoModule.SetActive(true);
        m_infoModuleText.text = RebornLocalization.Get(m_liveEvent.GetInfoKey());
    }

    void InitializeCombatButton()
	{
		m_combatButton.gameObject.SetActive(true);
		// The button reports through OnAttackPaidCallback whether the player could pay.
		m_combatButton.Initialize (GetCombatCost (), 0f, OnAttackPaidCallback, "WORLD_MAP_ATTACK", null);
	}

	void InitializeContinueButton() 
	{
		m_continueButton.gameObject.SetActive(true);
		m_continueButton.Initialize (GetContinueCost (), 0f, OnContinuePay, "SINGLE_PLAYER_EVENTS_DEATHS_CONTINUE", null);
	}

    void SetTimer()
    {
        // Preview counts down to the start, every other mode to the end, both measured against
        // server time.
        DateTime endTime = DateTime.MinValue;

        switch(m_windowMode)
		{
			case WindowMode.Preview:
				endTime = m_liveEvent.StartDateTime;
				m_previewTimer.SetActive(true);

                m_liveTimer.SetActive(false);
			break; 
			default:
                m_liveTimer.SetActive(true);
                m_previewTimer.SetActive(false);
                endTime = m_liveEvent.EndDateTime;
            break;
        }

        TimeSpan timeSpan = endTime - TimeManager.Instance.GetServerTime();
        double seconds = timeSpan.TotalSeconds;

        if (seconds > 0)
        {
            UpdateTimer(seconds);
        }
        else
        {
            // At zero the repeat stops. In Preview, Open runs again, so an event that has now
            // started is shown in its live mode; any other mode closes the window.
            CancelInvoke("SetTimer");

            if (m_windowMode == WindowMode.Preview)
			{
				Open (m_liveEvent, m_singlePlayerEventMissionButton);
			}
			else
			{
                Close();
			}
		}
	}
	
	void UpdateTimer(double _time)
	{
		// Both texts get the same value, so whichever timer is active shows the countdown.
		m_previewText.text = Task<TaskTypes>.GetSpecialFormatedTime ((float)_time);
        m_liveText.text = Task<TaskTypes>.GetSpecialFormatedTime((float)_time);
    }

    void DeactivateAllButtons() 
	{
		m_combatButton.gameObject.SetActive(false);
		m_continueButton.gameObject.SetActive(false);
		m_claimRewardButton.gameObject.SetActive(false);
    }

	/// <summary>
	/// When paid, charges cost[0], refills lives to the event's attempt count and applies the
	/// purchase Elo modifier. Soft-resource tracking is skipped for the hard path, which logs its
	/// own hard-coin removal. It always ends by reopening to recompute the mode.
	/// </summary>
	void RestoreLives(bool paid, bool hard) {
		GFFResourcesCollection[] cost = GetContinueCost();

		if (paid) {
			if (cost != null && cost[0] != null) {
				GFFResourcesManager.Instance.TrySubstract(cost[0]);
				if (!hard)
					EventTracker.Instance.RemoveResource(cost[0].type, cost[0].quantity, EventTracker.ResourcesEventsTypes.HerculesContinue, "Start");
			}

			m_liveEventData.livesLeft = m_liveEvent.GetLiveAttemps();

			if(m_liveEvent.EloConfiguration != null)
			{
				int elo = m_liveEvent.EloConfiguration.ModifyElo(EloModifierType.Purchase, m_liveEventData.currentElo);
				m_liveEventData.currentElo = elo;
			}
		}

		Open(m_liveEvent, m_singlePlayerEventMissionButton);
	}

	/// <summary>
	/// Only a paid call charges the cost and starts combat at m_nextStageNumber; the window closes
	/// either way.
	/// </summary>
	void GoToCombat(bool paid, bool hard = false) {
		EventTracker.Instance.UIInteraction ("GoTo", GetSceneName (), "Scene");

		if(paid) {
			GFFResourcesCollection[] cost = GetCombatCost ();

			if (cost != null && cost[0] != null) {
				GFFResourcesManager.Instance.TrySubstract (cost[0]);
				if (!hard)
					EventTracker.Instance.RemoveResource (cost[0].type, cost[0].quantity, EventTracker.ResourcesEventsTypes.HerculesEvent, "Start");
			}

			LiveEventData liveEventData = GameFSM.gameData.GetLiveEventData (m_liveEvent.GetEventDataID());

			MatchsFactory.GenerationDataForSnapshots genData = null;

			if (liveEventData != null) {
				genData = liveEventData.generationDataForSnapshots;
			}

			GameFSM.Instance.GoToSinglePlayerEventCombat(m_liveEvent, m_nextStageNumber, genData);
		}

		Close ();
	}

    GFFResourcesCollection[] GetCombatCost() 
	{
        GFFResourcesCollection [] cost;

		// Only PreJoin has a real price: the first-combat cost if the event was never played, else
		// the replay cost. Other modes return one zero-gold entry, so combat is free once joined.
		if (m_windowMode == WindowMode.PreJoin) 
		{
			if (!m_liveEventData.playBefore)
			{
				cost = m_liveEvent.GetFirstCombatCost();
			}
			else
			{
				cost = m_liveEvent.GetCombatCostToPlay();
			}
		} 
		else
		{
			cost = new GFFResourcesCollection[1];
			cost[0] = new GFFResourcesCollection();
			cost[0].quantity = 0;
			cost[0].type = ResourceTypes.GOLD;
		}

        return cost;
    }

    GFFResourcesCollection[] GetContinueCost() 
	{
        GFFResourcesCollection[] cost = new GFFResourcesCollection[1];
        // The cost is taken for the stage after the one on record, so stageIndex 0 asks for stage
        // 1's cost.
        cost[0] = m_liveEvent.GetCostToContinue(m_liveEventData.stageIndex + 1);

        return cost;
    }

    private string GetSceneName() 
	{
        string sceneName;
        
		BaseMatch baseMatch = m_liveEvent.GetChainedMatch().GetConfiguredMatch(m_nextStageNumber);

		// A stage with no configured match reports an empty scene name to tracking.
		if (baseMatch != null)
			sceneName = baseMatch.scene;
		else
			sceneName = string.Empty;

        return sceneName;
    }

	private void GoToCombatWithHardCoins(bool paid) 
	{
		if (paid) {
			// Logs the hard-coin spend from the buy window's total, then runs the normal path with
			// hard true so the soft resource is not logged a second time.
			int hardCost = GFFBuyHardWindow.Instance.hardButton.TotalHardCost;
			EventTracker.Instance.RemoveResource (ResourceTypes.HARD_COIN, hardCost, EventTracker.ResourcesEventsTypes.Combat, "Start");

			GoToCombat(true, true);
		}
	}

	void RestoreLivesWithHardCoins(bool paid) 
	{
		if (paid) 
		{
			int hardCost = GFFBuyHardWindow.Instance.hardButton.TotalHardCost;
			EventTracker.Instance.RemoveResource (ResourceTypes.HARD_COIN, hardCost, EventTracker.ResourcesEventsTypes.HerculesContinue, "Start");

			RestoreLives (true, true);
		}
	}

	void CheckHqLevel() 
	{
		// Zero means no level was recorded yet, so the current HQ level is stored once and kept
		// afterwards.
		if (m_liveEventData.playerHqLevelWhenJoined == 0)
		{
			m_liveEventData.SetHqLevelForThisEvent(GameFSM.gameData.GetHqLevel());
		}
	}

	void DisableHud() 
	{
		MapHud.Instance.hud.gameObject.SetActive (false);
		MapHud.Instance.resources.gameObject.SetActive (false);
	}

	void EnabledHud() 
	{
		MapHud.Instance.hud.gameObject.SetActive (true);
		MapHud.Instance.resources.gameObject.SetActive (true);
	}

    /// <summary>
    /// Marks the reward as taken and tells the mission button to remove the event.
    /// </summary>
    void DisappearEvent()
    {
        m_liveEventData.isClaimed = true;
        m_liveEventData.hasRewardToBeClaimed = false;
        m_singlePlayerEventMissionButton.EventDisappear();
    }

    void OnAttackPaidCallback(bool paid) 
	{
        if (paid)
		{
			GoToCombat (true);
        }
        else
		{
            // When the player cannot pay, the buy window receives the difference between the cost
            // and what the player holds, and on purchase calls GoToCombatWithHardCoins.
            GFFResourcesCollection [] cost = GetCombatCost();

			if (cost != null)
			{
	            ResourcesCollection<ResourceTypes> resource = GFFResourcesManager.Instance.GetResourcesDiff(cost[0]);

				GFFBuyHardWindow.Instance.Open("BUY_RESOURCES_TO_COMBAT", GoToCombatWithHardCoins, resource);
			}
        }
    }

	void OnContinuePay(bool paid) 
	{
		if (paid)
		{
			RestoreLives(true, false);
		}
		else
		{
			GFFResourcesCollection[] cost = GetContinueCost();

			if (cost != null)
			{
				ResourcesCollection<ResourceTypes> resource = GFFResourcesManager.Instance.GetResourcesDiff(cost[0]);

				GFFBuyHardWindow.Instance.Open("BUY_RESOURCES_TO_CONTINUE", RestoreLivesWithHardCoins, resource);
			}

		}
	}

	void OnClaimReward(GameObject source)
	{
		// For a non-replayable event, claiming while out of lives ends it, so the window closes
		// and asks for confirmation first; OnCallRewardAnswer continues.
		if(m_windowMode == WindowMode.NeedToContinueAndClaimReward && !m_liveEvent.CanBeReplayed)
		{
            Close();
            MapHud.Instance.yesONoWindow.Open(OnCallRewardAnswer, "SINGLE_PLAYER_EVENT_SURE_TO_CLAIM_TITLE", "SINGLE_PLAYER_EVENT_SURE_TO_CLAIM_MSG", false);
            return;
		}

		// The registry is loaded before eventReward is cleared, because it is read from that
		// reward.
		RewardsRegistry registry = m_liveEventData.eventReward.LoadRegistry();

		m_liveEventData.hasRewardToBeClaimed = false;
		m_liveEventData.eventReward = null;
		MapHud.Instance.worldMapRewardsWindow.Open (registry);

		// Each OnClose handler removes itself when it runs, so it fires once per claim.
		if (m_liveEvent.CanBeReplayed)
        {
			MapHud.Instance.worldMapRewardsWindow.OnClose += OnCollectRewardAndRejoin;
		}
		else 
		{
			MapHud.Instance.worldMapRewardsWindow.OnClose += OnCollectRewardAndFinish;
		}
    }

    void OnCallRewardAnswer(bool answer)
    {
        if(answer)
        {
            RewardsRegistry registry = m_liveEventData.eventReward.LoadRegistry();
            MapHud.Instance.worldMapRewardsWindow.Open(registry);
            m_liveEventData.hasRewardToBeClaimed = false;
            m_liveEventData.eventReward = null;
            MapHud.Instance.worldMapRewardsWindow.OnClose += OnCollectRewardAndFinish;
        }
        else
        {
            // Declining reopens the window one frame later; the coroutine runs on GameFSM rather
            // than on this closed window.
            GameFSM.Instance.StartCoroutine(OpenWindow());
        }
    }

	void OnCollectRewardAndRejoin() 
	{
		MapHud.Instance.worldMapRewardsWindow.OnClose -= OnCollectRewardAndRejoin;
		// Resets the saved event data with the event's attempt count, then reopens to show the
		// fresh run.
		GameFSM.gameData.GetLiveEventData (m_liveEvent.GetEventDataID()).RestartEvent(m_liveEvent.GetLiveAttemps());

		GameFSM.Instance.StartCoroutine(OpenWindow());
	}

	void OnCollectRewardAndFinish() 
	{
		MapHud.Instance.worldMapRewardsWindow.OnClose -= OnCollectRewardAndFinish;
		DisappearEvent ();
	}

	IEnumerator OpenWindow() {
		// Waits one frame so Open runs after the current close handling has finished.
		yield return null;
		Open (m_liveEvent, m_singlePlayerEventMissionButton);
    }

    void OnOpenInfoStageWindow() {
        // Gives the shared stage info window this event's background sprite, color and title while
        // this window is enabled.
        MapHud.Instance.stageInfoWindow.SetImageBackgroundAndTitleFromEvent(m_eventBg.sprite, m_liveEvent.GetTitleKey(), m_eventBg.color);
    }
}
