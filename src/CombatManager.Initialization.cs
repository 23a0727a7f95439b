using System;
using UnityEngine;
using DG.Tweening;
using GameSparks.Api;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using DRAVOLIN;

public partial class CombatManager : MonoBehaviour
{
	public bool CombatPaused
	{
		get => _combatPaused;
		private set => _combatPaused = value;
	}

	public MatchIntro MatchIntro
	{
		get => _matchIntro;
		private set => _matchIntro = value;
	}

	public List<MatchResult.RoundResult> RoundResults
	{
		get => _roundResults;
		private set => _roundResults = value;
	}

	public bool IsReplayAvailable => ReplayMatchResult != null;
	public bool IsRoundRetry { get; private set; }

	//Reference to the SoftOrderSystem
	public SoftOrderSystem SoftOrderSystem
	{
		get => _SoftOrderSystem;
		private set => _SoftOrderSystem = value;
	}

	public FSM Fsm
	{
		get => _Fsm;
		private set => _Fsm = value;
	}

	CombatModule CombatModule
	{
		get { return CombatMod; }
		set { CombatMod = value; }
	}

	public bool Initialized
	{
		get { return _initialized; }
		set { _initialized = value; }
	}

	public enum AUTO_MODE
	{
		FULL_MANUAL, MANUAL, FULL_AUTO, HEAL_ONLY, PLAYER_MANUAL, SEMI_AUTO
	}

	private void Awake()
	{
		if (!Debug.isDebugBuild)
		{
			skipIntro = false;
		}

		Instance = this;

		CombatTimeController = GetComponent<CombatTimeController>();

		Fsm = FSM.CreateFSM(this);
		Fsm.AddFSMState(introState, idleState, placeFighterState, lastDeathState, shwoingResultsState, combatState, chestState, nextRoundState, selectPowerUpState);

		ReplayManager = GetComponent<ReplayManager>();

		newCombatHud = FindObjectOfType<NewCombatHud>();

		SoftOrderSystem = FindObjectOfType<SoftOrderSystem>();
		RoundResults = new List<MatchResult.RoundResult>();

		ScreenResolutionChanger resChanger = Instantiate(screenResolutionChanger);
		resChanger.Initialize(Camera.main, QualitySettingsConfigurator.Instance.resolutionMultiplier);

		Grid = FindObjectOfType<GFFGrid>();

		SkillsManager = FindObjectOfType<SkillsManager>();
		TurnsManager = FindObjectOfType<TurnsManager>();
		CombatCamera = FindObjectOfType<CombatDebugCamera>();

		dragVisibleArea = GameObject.FindGameObjectWithTag(dragFighterAreaTag);
		Time.timeScale = defaultTimeScale;
	}

	private void OnEnable()
	{
		SoftOrderSystem.RegisterNewOrder += SoftOrderSystemOnRegisterNewOrder;
		SoftOrderSystem.OrderRemoved += SoftOrderSystemOnOrderRemoved;
		ReplayManager.OnReplayVerificationFailed += HandleReplayVerificationFailed;
	}

	private void OnDisable()
	{
		SoftOrderSystem.RegisterNewOrder -= SoftOrderSystemOnRegisterNewOrder;
		SoftOrderSystem.OrderRemoved -= SoftOrderSystemOnOrderRemoved;
		ReplayManager.OnReplayVerificationFailed -= HandleReplayVerificationFailed;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space) &&
		        Fsm.GetCurrentState() == combatState)
		{
			// With the default at 1, pressing Space moves 1 to 0, which the clamp lifts to 0.1,
			// and 0.1 back to 0.9, so the key toggles between normal speed and slow motion. Any
			// other current scale is reflected around the default.
			Time.timeScale = defaultTimeScale - Time.timeScale;
			// The clamp keeps the scale from reaching zero or going negative, which would freeze
			// or break the combat, and caps it at the default.
			Time.timeScale = Mathf.Clamp(Time.timeScale, 0.1f, defaultTimeScale);
		}
	}

	private void OnDestroy()
	{
		Instance = null;
		_cachedFirstReference = null;
		_cachedSecondReference = null;
	}

	/// <summary>
	/// When the exit flow is running, the handler returns early so no error window opens during
	/// teardown. Without a stored replay result there is nothing to recover, so nothing happens.
	/// </summary>
	public void HandleReplayVerificationFailed()
	{
		if (GameFSM.Instance.IsExitting)
		{
			return;
		}
		
		if (IsReplayAvailable)
		{
			TogglePause(true);
			var title = RebornLocalization.Get(REPLAY_ERROR_TITLE_KEY);
			var message = RebornLocalization.Get(REPLAY_ERROR_MSG_KEY);
			newCombatHud.OpenErrorWindow(title, message, () =>
			{
				TogglePause(false);
				// In debug builds or with the developer menu on, the fighters keep the health they
				// have after the failed replay. In other builds their health is overwritten with
				// the recorded result of round 0.
				var debugMode = Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled;
				var result = ReplayMatchResult.GetRoundResult(0);
				if (!debugMode)
				{
					foreach (var item in result.winnerFightersResults)
					{
						var fighter = Instance.GetFighter(item.Key, false);
						// A recorded fighter may not exist in the scene; it is skipped instead of
						// failing the whole recovery.
						if (fighter == null)
						{
							continue;
						}

						fighter.MyLifeModule.SetLifeProgress(item.Value.normalizedHealth);
					}
					foreach (var item in result.loserFighterResults)
					{
						var fighter = Instance.GetFighter(item.Key, false);
						if (fighter == null)
						{
							continue;
						}

						// Recorded losers are forced to zero health so the result shown matches
						// the stored result.
						fighter.MyLifeModule.SetLifeProgress(0f);
					}				
				}
			});
		}
	}

	void SoftOrderSystemOnRegisterNewOrder(AbstractFighter _fighter, SoftOrderSystem.OrderData _order)
	{
		if (_order.OrderType != OrderTargetType.Enemy)
			return;

		FighterOrder _myFighterOrder = _fighter.GetComponent<FighterOrder>();
		if (_myFighterOrder != null)
			_myFighterOrder.GiveAttackEnemyOrder(_order.Enemy);
	}

	void SoftOrderSystemOnOrderRemoved(SoftOrderSystem.OrderData _order, bool _otherOrderAdded)
	{
		if (_order.OrderType != OrderTargetType.Enemy)
			return;

		FighterOrder _myFighterOrder = _order.Fighter.GetComponent<FighterOrder>();

		if (_myFighterOrder == null)
			return;

		_myFighterOrder.RemoveAttackEnemyOrder(_order.Enemy, _otherOrderAdded);
	}

	public void Initialize(MatchSnapshot _match, bool _exploreMode)
	{
		MatchSnapshot = _match;
		ExploreMode = _exploreMode;
		BaseMatch = MatchSnapshot.LoadBaseMatch<BaseMatch>();
		
		Stats = new CombatStats();

		
		// Defensive event-configuration matches get their own music and no crowd sound; every
		// other match type plays the main music.
		AudioClip song = _match.type == MatchTypes.MULTIPLAYER_EVENT_CONFIG ? musicForDefensiveConfig : mainMusic;

		SoundManager.Instance.PlayMusic(song);
		if (_match.type == MatchTypes.MULTIPLAYER_EVENT_CONFIG) BattleArenaSounds.Instance.StopCrowd();

		ScenarioTrapPreset.LoadPreset(MatchSnapshot.trapsConfis, true);

		bool isThereAnActiveLiveEvent = LiveEventManager.Instance.ThereIsAnActiveLiveEvent();
		bool areRandomLiveMatches = LiveEventManager.Instance.currentEvent.GetLiveMatchesType() ==
		                            LiveMatchesType.RANDOM;
		bool isAnEventMatch = MatchSnapshot.IsPartOfLiveEvent();
		if ( isThereAnActiveLiveEvent && areRandomLiveMatches )
		{
			if ( isAnEventMatch )
			{
				var eventId = MatchSnapshot.liveEventId;
				var currentLiveEvent = LiveEventManager.Instance.currentEvent;
				// Event scenery is spawned only when an active random-match live event exists, the
				// match belongs to an event, and the ids of both events are the same.
				if ( currentLiveEvent.GetEventDataID() == eventId )
				{
					var eventCombatPrefab = Resources.Load<GameObject>(LiveEventManager.Instance.GetCombatDecorationPrefabPath() );
                    if ( eventCombatPrefab != null)
                    {
                        Instantiate(eventCombatPrefab, Vector3.zero, Quaternion.identity);
                    }
				}
			} 
		}

		if (BaseMatch != null)
		{
			ClassRestrictions = BaseMatch.InitializeRestrictions();
			CampaignMatch campaignMatch = BaseMatch as CampaignMatch;

			if (campaignMatch != null)
			{
				if (campaignMatch.intro != null)
				{
					MatchIntro = Instantiate(campaignMatch.intro);

					MatchIntro.transform.position = Vector3.zero;

				}
				else
				{
					BattleArenaSounds.Instance.PlayArenaJingle();
				}
			}
			else
			{
				BattleArenaSounds.Instance.PlayArenaJingle();
			}
		}

		if (RemoteSettingsController.Instance.LiveSettings.Targeting)
			SoftOrderSystem.ChangeMode(SoftOrderSystem.OrderSystemMode.DragAndTap);
		else
			SoftOrderSystem.ChangeMode(SoftOrderSystem.OrderSystemMode.None);

		// Both coroutines begin on the next frame, so the module search below runs before any
		// fighter has been placed.
		StartCoroutine(UpdateVisibleMeshArea());

		StartCoroutine(FightersInitialization());

		SearchAndInitializeModule(MatchSnapshot);
	}

	public void InitializeForReplay(MatchResult _result)
	{
		ReplayMatchResult = _result;
		Initialize(_result.matchSnapshot, false);
	}
	
	public void InitializeForChainedMatch(SerializableChainedMatch _chainedMatch, MatchSnapshot _currentStageMatchSnapshot)
	{
		ChainedMatch = _chainedMatch;
		Initialize(_currentStageMatchSnapshot, false);
	}

	/// <summary>
	/// Combat stays paused from seeding until every fighter is loaded, so no fighter acts before
	/// the teams are in place.
	/// </summary>
	IEnumerator FightersInitialization()
	{
		if (CombatManager.Instance == null) yield break;
		CombatManager.Instance.CombatPaused = true;
		bool fightersLoaded = false;
		// Seeds are set before any fighter is created, so randomness used while the fighters spawn
		// already draws from the seeded streams.
		CombatManager.Instance.SetSeeds((uint)MatchSnapshot.randomSeed);

		IsRoundRetry = false;

		// The intro takes every fighter, the enemies' too: it starts once they are all in. They come in first, as in a
		// fight whose player places his gladiators after them, so that a replay's are listed and made in its order, once.
		yield return StartCoroutine(RemoveDeadFighters(true));

		// In a defensive event configuration the opponent's team is loaded as the defending side;
		// otherwise the player's team attacks.
		if(CombatManager.Instance.MatchSnapshot.type == MatchTypes.MULTIPLAYER_EVENT_CONFIG)
		{
			InitializeFighters(CombatManager.Instance.MatchSnapshot.enemyInfo, false, (fight) => fightersLoaded = true);
		}
		else
		{
			InitializeFighters(CombatManager.Instance.MatchSnapshot.playerInfo, true, (fight) => fightersLoaded = true);
		}
		

		// Waits until the loading callback has run once for each fighter; a round with no fighters
		// calls back at once.
		yield return new WaitWhile(() => !fightersLoaded);

		CombatManager.Instance.CombatPaused = false;
		// The fighters are in: passive skills added from now on take effect at once (PassiveAreaActionHelper).
		Initialized = true;
		Fsm.ChangeState(introState);
#if FOREIGN_CAMERA_RIG // another program's camera rig and fighter groups (Center, leader/ally/defender transforms, SwitchToAttackerCamera, RestartCameras): nothing in the project has them
		center.SetLeaderTransform(leaderFighterTransform);
		center.SetAllyFightersTransform(allyFighterTransform);
		center.SetDefenderFightersTransform(enemyFighterTransform);
		CombatCamera.SwitchToAttackerCamera(null, false);

		CombatCamera.SwitchToAttackerCamera(null);

		CombatCamera.RestartCameras();
#endif
	}

	IEnumerator FightersInitializationForNewRound(bool _createNewEnemies)
	{
		CombatManager.Instance.CombatPaused = true;
		bool fightersLoaded = false;

		//This is to update and make the current enemies retreat
		CombatManager.Instance.Fsm.Update();
		IsRoundRetry = false;

		InitializeFighters(CombatManager.Instance.MatchSnapshot.playerInfo, true, (fight) => fightersLoaded = true);

		yield return new WaitWhile(() => !fightersLoaded);

#if FOREIGN_GOD_MODE // another program's expedition god mode, chained-match manager and sort order system: nothing in the project has them
		bool userHasGodMode = Debug.isDebugBuild ||
		                      RemoteSettingsController.Instance.LiveSettings.UnlockedFeaturesIfInitialSetup(UnlockedFeature.GOD);

		bool replayIsChained = ReplayMatchResult != null && ReplayMatchResult.matchSnapshot.IsChainedMatch;
		bool isGodModeReplayContext = userHasGodMode && (ChainedMatchManager.Instance.IsLastBattle || replayIsChained);

		if (isGodModeReplayContext)
		{
			if (!DeveloperMenu.GodModeEnabled)
			{
				// The life multiplier is applied only on the last round, or on any round of a
				// chained replay, and only while the developer god mode is off.
				if (RoundIndex == NumRounds - 1 || replayIsChained)
				{
					for (int i = 0; i < enemyFighterTransform.childCount; i++)
					{
						var child = enemyFighterTransform.GetChild(i);
						var fighter = child.GetComponent<AbstractFighter>();
						// Only the maximum life value is scaled, so a multiplier of 2 raises a
						// maximum of 100 to 200.
						fighter.MyLifeModule.maxValue *= ExpeditionConfig.Instance.godMultiplier;
					}
				}
			}
		}

		SortOrderSystem.Instance.UpdateVisibleOrder();
#endif
		              
		StartCoroutine(RemoveDeadFighters(_createNewEnemies));               

		CombatManager.Instance.CombatPaused = false;
#if FOREIGN_CAMERA_RIG // another program's camera rig and fighter groups (Center, leader/ally/defender transforms, SwitchToAttackerCamera, RestartCameras): nothing in the project has them
		SplitFighters();

		center.SetLeaderTransform(leaderFighterTransform);
		center.SetAllyFightersTransform(allyFighterTransform);
		center.SetDefenderFightersTransform(enemyFighterTransform);

		if (ChainedMatchManager.Instance.IsActive || MatchSnapshot.IsChainedMatch)
		{
			StartCoroutine(RoundIntroductionForChainedMatches());
		}
		else
		{
			Center.Instance.ScreenCenter.CenterBattleIntro();
		}
#endif
	}

	/// <summary>
	/// Every named random stream gets the same match seed, so a replay built from the same snapshot
	/// draws the same numbers in the same order. A stream added elsewhere must be seeded here too,
	/// or replays will diverge.
	/// </summary>
	void SetSeeds(uint randomSeed)
	{
		string seedSource = "StartCombat";
		
		CombatRandom.SetSeed(seedID, randomSeed, seedSource);
		CombatRandom.SetSeed(SkillsAIDirector.SEED_ID_DEFENDER_TIMER, randomSeed, seedSource);
		CombatRandom.SetSeed(SkillsAIDirector.SEED_ID_ATTACKER_TIMER, randomSeed, seedSource);
		CombatRandom.SetSeed(SkillsAIEvaluator.SEED_ID_FOR_ATTACKER, randomSeed, seedSource);
		CombatRandom.SetSeed(SkillsAIEvaluator.SEED_ID_FOR_DEFENDER, randomSeed, seedSource);
		CombatRandom.SetSeed(AbstractFighter.seedID, randomSeed, seedSource);
		CombatRandom.SetSeed(DamageCondition.seedID, randomSeed, seedSource);
		// The identifier is assigned before it is used as a key in the next call, so this order
		// must stay.
		DependentRandom.seedID = "CombatManagerSeedId";
		CombatRandom.SetSeed(DependentRandom.seedID, randomSeed, seedSource);
		// Its draws' odds hang on the misses it counted, earlier fights' too: they start again from none.
		FailCounter.instance.Clear();
		CombatRandom.SetSeed(HitActionController.seedID, randomSeed, seedSource);
		CombatRandom.SetSeed("DashAction", randomSeed, seedSource);
		CombatRandom.SetSeed(NewFighterAI.seedID, randomSeed, seedSource);
		CombatRandom.SetSeed(SkillsAIDirector.AI_DIRECTOR_SEED_ID, randomSeed, seedSource);
	}
	

	void SetControlMode(AbstractFighter[] _fighters)
	{
		foreach (AbstractFighter fighter in _fighters)
		{
			// In player-manual mode, player fighters are manual and all others fully automatic. In
			// full-manual mode no fighter's mode is changed. Any other mode is applied to every
			// fighter.
			if (autoMode == AUTO_MODE.PLAYER_MANUAL)
			{
				if (fighter.IsPlayer)
					fighter.SetAutoMode(AUTO_MODE.MANUAL);
				else
					fighter.SetAutoMode(AUTO_MODE.FULL_AUTO);
			}
			else if (autoMode == AUTO_MODE.FULL_MANUAL) //Do nothing
			{
			}
			else
				fighter.SetAutoMode(autoMode);
		} 
	}
	
	
	/// <summary>
	/// Fighters spawn through callbacks, so the list fills in arrival order, not snapshot order.
	/// The callback fires once, when the count of fighters left to load reaches zero.
	/// </summary>
	public void InitializeFighters(MatchSnapshot.MatchPlayerInfo _playerInfo, bool _isAttacker, Action<AbstractFighter[]> _callback)
	{
		// RoundIndex must be a valid index into the rounds of this player.
		RoundSnapshot roundSnapshot = _playerInfo.rounds[RoundIndex];
		var listOfFighters = new List<AbstractFighter>();
		int fightersToLoad = roundSnapshot.fightersIds.Count;

		int maxFighters = GetFighters(_isAttacker, null, false, false).Length;

		if (fightersToLoad == 0)
		{
			_callback.Invoke(listOfFighters.ToArray());
			return;
		}
		
		for (int i = 0; i < roundSnapshot.fightersIds.Count; i++)
		{
			FighterData fData = _playerInfo.GetFighter(roundSnapshot.fightersIds[i]);

			if (!_isAttacker)
			{
				fData.m_eloModifier = MatchSnapshot.m_eloModifier;
			}
			
			// The positions, rotations and scales lists are read by the same index as the fighter
			// ids, so each list needs at least as many entries as there are ids.
			Vector3 fPos = roundSnapshot.positions[i];
			Quaternion fRot = roundSnapshot.rotations[i];
			float scale = roundSnapshot.scales[i];

			// In defensive event configurations, fighters start at full health and do not
			// regenerate over time; in other matches they start with their stored health.
			float initHealth = MatchSnapshot.type == MatchTypes.MULTIPLAYER_EVENT_CONFIG ? 1 : fData.normalizedHealth;
			bool regenerationOverTime = MatchSnapshot.type != MatchTypes.MULTIPLAYER_EVENT_CONFIG;

			InstantiateAndInitializeFighter(fData, fPos, fRot, scale, _isAttacker, initHealth, regenerationOverTime, CreateFighterLoadedHandler(listOfFighters, fightersToLoad, _callback));
		}
	}
}
