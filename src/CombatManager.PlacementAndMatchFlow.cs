using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using UnityEngine.Events;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

public partial class CombatManager : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	void InstantiateAndInitializeFighter( FighterData _fightersData, Vector3 _position, Quaternion _orientation, float _scale, bool _isAttacker, float _lifeProgress, bool _clampMaxHealth, Action<AbstractFighter> _callback )
	{
#if FOREIGN_FIGHTER_SETUP // another program's fighter set-up (Scale, StartFighter, FighterMovementAI, combatCardInfo): nothing in the project has them
		System.Action<GameObject, FighterData> _onLoadHandler = ( GameObject _gameObject, FighterData _data ) =>
		{
			_gameObject.transform.SetPositionAndRotation( _position, _orientation );

			AbstractFighter _fighter = _gameObject.GetComponentInChildren<AbstractFighter>();
			_fighter.IsPlayer = _isAttacker;
			_fighter.Scale = _scale;
			_fighter.Data.normalizedHealth = _lifeProgress;
			_fighter.Data.combatCardInfo.life = Mathf.RoundToInt( _fighter.Data.initialHealth );

			_fighter.StartFighter();
			_fighter.FighterMovementAI.OnDestination();

			OnFighterAdded?.Invoke( _fighter, _fighter.IsPlayer );
			_callback?.Invoke( _fighter );
		};
#else
		System.Action<GameObject, FighterData> _onLoadHandler = CreateFighterInstantiatedHandler( _position, _orientation, _scale, _isAttacker, _lifeProgress, _clampMaxHealth, _callback );
#endif

		Dictionary<StatType, float> _fighterStatBonus = null;
		if( _isAttacker )
		{
			_fighterStatBonus = MatchSnapshot.playerInfo.fighterStatBonus;
		}
		else
		{
			_fighterStatBonus = MatchSnapshot.enemyInfo.fighterStatBonus;
		}

		FighterManager.Instance.InstantiateAsyncFighter( _fightersData.id, _fightersData, true, true, _onLoadHandler, _fighterStatBonus, new FIGHTER_PREFABS[] { FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.STATS, FIGHTER_PREFABS.COMBAT } );
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void AddPlayerFighterManually( FighterData _fighterData, Vector3 _position, Quaternion _orientation, bool _isPlayer, Action<AbstractFighter> _fighterAddedCallback, bool _celebration = true )
	{
		FighterData _newFighterData = _fighterData.CreateCopy();

		float lifeProgress = 1f;
		// Multiplayer event configuration always starts fighters at full health and unclamped;
		// other modes carry health over from earlier rounds.
		if( MatchSnapshot.type != MatchTypes.MULTIPLAYER_EVENT_CONFIG )
		{
			lifeProgress = _fighterData.normalizedHealth;

			//substract round damage from cached round results
			//note that either one of the two snapshots (player or enemy) are being taken into account
			//note also that the fighter might not be in here (scrapped on previous round)
			if( RoundResults.Count > 0 )
			{
				// Walks from the latest round backwards so the most recent recorded health wins;
				// if the fighter has no result, its data's health is kept.
				for( int _i = RoundResults.Count - 1; _i >= 0; _i-- )
				{
					var _roundResult = RoundResults[_i];

					var _fighterResult = _roundResult.GetFighterResult( _fighterData.id, _i, MatchSnapshot.playerInfo.id );
					if( _fighterResult != null )
					{
						lifeProgress = _fighterResult.originalNormalizedHealth;
						break;
					}
				}
			}
		}

		int _startingFightersCount = GetFighters( _isPlayer, null ).Length;
		bool clampHealth = MatchSnapshot.type != MatchTypes.MULTIPLAYER_EVENT_CONFIG;

		// Blocks CanStartCombat until the asynchronous load callback clears the flag; the flag
		// stays set if loading never calls back.
		instantiatingPlayerFighter = true;
#if FOREIGN_FIGHTER_SETUP // another program's animator and animation controllers: nothing in the project has them
		InstantiateAndInitializeFighter( _newFighterData, _position, _orientation, 1f, _isPlayer, lifeProgress, clampHealth, ( AbstractFighter _fighter ) =>
		{
			tempFightersList.Add( _fighter );

			// Outside combat the fighter jumps straight to its game-state pose instead of playing
			// the transition.
			if( Fsm.GetCurrentState() != combatState )
			{
				_fighter.FighterAnimatorController.InstantActivateGameState();

				if( _celebration )
				{
					_fighter.FighterAnimationController.PlayIdleCelebrationAnimation();
				}
			}

			_fighterAddedCallback?.Invoke( _fighter );
			instantiatingPlayerFighter = false;
		} );
#else
		InstantiateAndInitializeFighter( _newFighterData, _position, _orientation, 1f, _isPlayer, lifeProgress, clampHealth, CreateFighterAddedHandler( _fighterAddedCallback, _celebration ) );
#endif
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void RemoveFighterFromTempList( string _id )
	{
		for( int _i = 0; _i < tempFightersList.Count; _i++ )
		{
			AbstractFighter _fighter = tempFightersList[ _i ];
			// Fighters whose data is missing are skipped rather than matched on id.
			if( !_fighter.HasData() || _fighter.Data.id != _id )
			{
				continue;
			}

			// Carving must happen before removal so the vacated spot becomes unavailable for
			// dragging while the fighter plays its exit.
			UpdateDraggingArea( _fighter );

			tempFightersList.RemoveAt( _i );

			OnFighterRemoved?.Invoke( _fighter, _fighter.IsPlayer );

			_fighter.MyAnimator.CrossFade( "ExitArena", 0.2f );
			_fighter.GetComponent<FloorMarksAndShadows>().FadeOutShadows();
			// The delay lets the exit crossfade and shadow fade play before the object is
			// destroyed.
			Destroy( _fighter.gameObject, 0.9f );

			break;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void UpdateDraggingArea( AbstractFighter _fighter )
	{
		//Add a nav mesh temporary obstacle to carve a hole in the dragging area mesh
		if( _fighter != null && !_fighter.IsPlayer )
		{
			NavMeshObstacle _obstacle = _fighter.gameObject.AddComponent<NavMeshObstacle>();
			updatingNavMesh = true;

			_obstacle.carving = true;
			_obstacle.shape = NavMeshObstacleShape.Capsule;
			// The radius is divided by the fighter's x scale because obstacle sizes are in local
			// space; e.g. a margin of 1 on a fighter scaled 2 gives radius 0.5.
			_obstacle.radius = placeFighterSecurityMargin / _fighter.transform.localScale.x;

			StartCoroutine( UpdateNavMesh() );
			StartCoroutine( UpdateVisibleMeshArea() );
		}		
	}

    /// <summary>
    /// We need to remove obstacles (the fighters) as soon the navmesh recalculates
    /// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	IEnumerator UpdateVisibleMeshArea()
	{
		// Waits until the nav mesh update flag is cleared elsewhere before removing obstacles.
		yield return new WaitUntil( () => updatingNavMesh == false );

		//remove the fighters' obstacles
		foreach( AbstractFighter _f in fighters )
		{
#if FOREIGN_FIGHTER_SETUP // another program's movement AI: nothing in the project has it
			// Only fighters that came from combat state lose their obstacle here.
			if( _f.HasData() && _f.FighterMovementAI.cameFromCombatState == true )
#else
			if( _f.HasData() )
#endif
			{
				NavMeshObstacle _obstacle = _f.GetComponent<NavMeshObstacle>();
				if( _obstacle != null )
				{
					Destroy( _obstacle );
				}
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void HideDragArea()
	{
		if( dragVisibleArea != null )
		{
			dragVisibleArea.SetActive( false );
		}

		foreach( AbstractFighter _fighter in fighters )
		{
			NavMeshObstacle _naveMeshObstacle = _fighter.GetComponent<NavMeshObstacle>();
			if( _naveMeshObstacle != null )
			{
				Destroy( _naveMeshObstacle );
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Exit( EXIT_REASON _reason, bool _toLastScene = false, bool _returnMoney = false )
	{
		if( OnExit != null )
		{
			OnExit( _reason );
		}

		AchievementsManager.Instance.ToggleSaveGame( true );

		if( RecordVideoManager.Instance != null )
		{
			RecordVideoManager.Instance.RecordCombatFinish( _reason );
		}

		RestAction.ClearStepCont();

		TargetBanner.ClearBanners();

		// The refund adds every listed cost, while StartCombat only subtracts costs[0]; entries
		// past the first are added even though they were never charged.
		if( _returnMoney && MatchSnapshot.costs != null )
		{
			foreach( GFFResourcesCollection _cost in MatchSnapshot.costs )
			{
				GFFResourcesManager.Instance.TryAdd( _cost.type, _cost.quantity, null, false, false );
			}
		}

		// Replays never save results, because the original match already did.
		if( MatchResults != null && !IsReplayAvailable )
		{
			BaseMatch.DoSaveGameOperationsBeforeExit( MatchResults );
		}

		if( _reason == EXIT_REASON.REPLAY_EXIT ) //If we are exiting a replay that wasn´t completed.
		{
			EventTracker.Instance.ReplayAbandonedEvent( ReplayMatchResult, GetCombatLengthInSeconds() );
		}

		// The local save always happens before any scene change below, so progress survives the
		// scene unload.
		SaveGameManager.Instance.SaveGame();

		//If exiting after winning the match - do a soft upload to rankings
		if( _reason == EXIT_REASON.MATCH_ENDED )
		{
			SaveGameManager.Instance.SaveGameSoftWithUpload( "Match Ended" );
		}

		// Only a chained live-event match goes straight on to its next stage; once the event has
		// finished it falls back to the previous scene or the city like a normal exit.
		if( MatchSnapshot.IsPartOfLiveEvent() && _reason == EXIT_REASON.CHAINED_MATCH_NEXT_COMBAT ) // If exiting a map (which swaps from cityscene to combat scene), need to know where exactly to go back to
		{
			SerializableLiveEvent _currentEvent = LiveEventManager.Instance.currentEvent; // Check which type of match this is
			if( _currentEvent != null && !_currentEvent.HasFinished() )
			{
				LiveEventData _eventData = GameFSM.gameData.GetLiveEventData( _currentEvent.GetEventDataID() );
				MatchsFactory.GenerationDataForSnapshots _genDataForSnapshots = null;
				if( _eventData != null )
				{
					_genDataForSnapshots = _eventData.generationDataForSnapshots;
				}
				// _eventData is used here without the null check applied above, so the live event
				// data must exist for a chained match.
				int _stageIndex = _currentEvent.GetChainedMatch().GetNextStageIndex( MatchSnapshot.stageIndex, _eventData.playerHqLevelWhenJoined );
				GameFSM.Instance.GoToSinglePlayerEventCombat( _currentEvent, _stageIndex, _genDataForSnapshots );
			}
			else
			{
				if( _toLastScene )
				{
					GameFSM.Instance.ReturnToPreviousScene();
				}
				else
				{
					GameFSM.Instance.GoToCityScene();
				}
			}
		}
		else if( _reason == EXIT_REASON.MATCH_ENDED_BACK_TO_MAP ) // Ensure going back to map
		{
			SaveGameManager.Instance.SaveGameSoftWithUpload( "Match Ended" );
			GameFSM.Instance.ReturnToPreviousScene();
		}
		else if( DeveloperMenu.DeveloperMenuEnabled && GameFSM.Instance.loadingState.PreviousScene == "DeveloperScene" )
		{
			GameFSM.Instance.ReturnToPreviousScene();
		}
		//going back to where we came from
		else if( _toLastScene )
		{
			GameFSM.Instance.ReturnToPreviousScene();
		}
		//show the city fresh
		else
		{
			GameFSM.Instance.GoToCityScene();
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ExitAndFindNextMultiplayerEnemy()
	{
		if( OnExit != null )
		{
			OnExit( EXIT_REASON.FIND_NEXT );
		}

		RecordVideoManager.Instance.RecordCombatFinish( EXIT_REASON.FIND_NEXT );

		// This cast assumes BaseMatch is a MultiplayerEvent and throws otherwise.
		MultiplayerEvent _multiplayerEvent = ( MultiplayerEvent )BaseMatch;
		GameFSM.Instance.GoToMultiplayerCombat( _multiplayerEvent, MatchSnapshot.difficulty, null, null, false );
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ExitAndRevengeThisCombat( MatchResultSummary _summary )
	{
		if( OnExit != null )
		{
			// Revenge and retry reuse the FIND_NEXT reason for listeners and recording.
			OnExit( EXIT_REASON.FIND_NEXT );
		}

		RecordVideoManager.Instance.RecordCombatFinish( EXIT_REASON.FIND_NEXT );

		GameFSM.Instance.GoToRevengeCombat( _summary );
	}

	[MethodImpl( MethodImplOptions.NoInlining )]
	public void Retry()
	{
		if( OnExit != null )
		{
			OnExit( EXIT_REASON.FIND_NEXT );
		}

		RecordVideoManager.Instance.RecordCombatFinish( EXIT_REASON.FIND_NEXT );

		// Reloading the active scene by build index restarts the match from scratch.
		SceneManager.LoadScene( SceneManager.GetActiveScene().buildIndex );
	}

	[MethodImpl( MethodImplOptions.NoInlining )]
	public void GoToShowingChest()
	{
		Fsm.ChangeState( chestState );
	}

	[MethodImpl( MethodImplOptions.NoInlining )]
	public void GoToPlaceFighter( FighterData _fighterData )
	{
		Hashtable _hashtable = new Hashtable();
		_hashtable.Add( "FighterData", _fighterData );
		Fsm.ChangeState( placeFighterState, _hashtable );
	}

	[MethodImpl( MethodImplOptions.NoInlining )]
	public void GoToIdleState()
	{
		Fsm.ChangeState( idleState );
	}

	[MethodImpl( MethodImplOptions.NoInlining )]
	public void GoToSelectPowerUpState()
	{
		Fsm.ChangeState( selectPowerUpState );
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Surrender()
	{
		foreach( AbstractFighter _f in GetFighters( true ) )
		{
			_f.ChangeStatusToSurrender();

			//this way they get saved when attempting to recover from a crash
			deadPlayerFightersInThisRound.Add( _f );
		}

		SoundManager.Instance.Play2DSound( surrenderSound, SoundManager.SoundMangerAudiomixers.FX );

		Hashtable _hashtable = new Hashtable();
		_hashtable.Add( "gameOver", true );
		_hashtable.Add( "surrender", true);
		Fsm.ChangeState( lastDeathState, _hashtable );
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UploadDefensiveConfigurationAndExit()
	{
		//remove existing fighters' defensive configuration and replace them with current ones
		//the defensive configuration is the player's side of the snapshot, which the event's data is made from
		MatchSnapshot.ClearFightersAndRounds( true );
		foreach( AbstractFighter _f in GetFighters( true ) )
		{
			if( !_f.HasData() )
			{
				continue;
			}
			MatchSnapshot.AddFighter( _f.Data, _f.transform.position, _f.transform.rotation, 1, RoundIndex, true );
		}

		//save & upload soft with match's event data
		GameFSM.Instance.SaveAndUploadMultiplayerEventData( MatchSnapshot, ( bool obj ) =>
		{
			// Exit runs whatever the upload result is, returning to the previous scene.
			Exit( EXIT_REASON.MATCH_ENDED, true );
		} );
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool CanStartCombat()
	{
		return !instantiatingPlayerFighter;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void StartCombat()
	{
		CombatLogger.Instance.ClearLog();

		Resources.UnloadUnusedAssets();

		// If we are playing a replay then the snapshot and the recording have already been done in the original game.
		if( !IsReplayAvailable )
		{
			int _power = 0;

			foreach( AbstractFighter _f in GetFighters( true ) )
			{
				if( !_f.HasData() )
				{
					continue;
				}
				MatchSnapshot.AddFighter( _f.Data, _f.transform.position, _f.transform.rotation, 1, RoundIndex, true );
				_power += _f.InitialPower;
			}

			MatchSnapshot.GetRoundSnapshot( RoundIndex, true ).UpdatePower( _power );

			int _totalPower = 0;

			foreach( AbstractFighter _f in GetFighters( false ) )
			{
				if( !_f.HasData() )
				{
					continue;
				}
				MatchSnapshot.UpdateFighterPosition( _f.Data.id, _f.gameObject.transform.position, _f.gameObject.transform.rotation, RoundIndex, false );
				_totalPower += _f.InitialPower;
			}

			// The enemy total power is recorded only the first time, so later rounds keep the
			// original match total.
			if( MatchSnapshot.totalPower == 0 )
			{
				MatchSnapshot.totalPower = _totalPower;
			}

			// Reset and Start the on Going Match
			OnGoingMatchController.Instance.InitializeOnGoingMatch( this );

			// Start recording fights if is not a replay
			if( RecordReplay() )
			{
				ReplayManager.StartRecording( this );
			}
		}

		// Here we set a determined value to the deterministic random class from the CombatRandom.cs class
		SetSeeds((uint)MatchSnapshot.randomSeed);

		// The fighters array is fixed from the temp list here; the temp list is cleared at the
		// end, so fighters added later won't join this round.
		fighters = tempFightersList.ToArray();

		// Set controller based on settings
		SetControlMode( fighters );

		// Initialize the skill system with reference for the fighters.
		SkillsManager.Initialize( fighters );

		// Initialize the turn system with reference for the fighters.
		TurnsManager.Initialize( fighters );

		// Initialize the skill point system for the fighters.
		if( !IsRoundRetry )
		{
			skillPointsManagerPlayer.Initialize( FilterGladiatorsByTag( "Player", fighters, null, false, false ), FilterGladiatorsByTag( "Enemy", fighters ), RoundIndex == 0, RoundIndex );
			skillPointsManagerEnemy.Initialize( FilterGladiatorsByTag( "Enemy", fighters ), FilterGladiatorsByTag( "Player", fighters, null, false, false ), true, RoundIndex );
		}
		else
		{
			skillPointsManagerPlayer.Initialize( FilterGladiatorsByTag( "Player", fighters, null, false, false ), FilterGladiatorsByTag( "Enemy", fighters ), true, RoundIndex );
		}


		// Obstacles carved during placement are removed before combat so they don't block movement
		// on the nav mesh.
		HideDragArea();

		//reset the order counters for all fighters, keeping the minion orders when this is not a replay
		SoftOrderSystem.ResetOrderCounters( !IsReplayAvailable );

		Fsm.ChangeState( combatState );

		// The match's cost was paid by the window that started it (MissionInfoWindow, StageInfoWindow...): it is not
		// taken a second time here.
		if( !IsReplayAvailable && RoundIndex == 0 ) //fight started
		{
			EventTracker.Instance.CombatStarted( MatchSnapshot, BaseMatch, this );
		}

		combatStartedDate = DateTime.Now;

		if( OnCombatStarted != null )
		{
			OnCombatStarted( this );
		}

		// Saving is switched off during the fight and switched back on in Exit.
		AchievementsManager.Instance.ToggleSaveGame( false );
		tempFightersList.Clear();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void StartReplay()
	{
		if( IsReplayAvailable )
		{
			// The replay data is loaded before StartCombat so the recording drives the fight that
			// starts next.
			ReplayManager.StartReplay( ReplayMatchResult.replayInfo );
		}
		StartCombat();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void StartCombatInARMode()
	{
		StartCombat();
		// Auto mode is switched on only after StartCombat has set the control mode, so it isn't
		// overridden.
		ToggleAutoMode( true );
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool CheckMemorableDeath( AbstractFighter.AttackResult _attackResult )
	{
		// Skill attacks and hits on grounded targets never trigger a memorable death; the roll
		// uses the seeded CombatRandom so a replay reproduces the same outcome.
		if( _attackResult.attackType != AttackTypes.SKILL && !_attackResult.target.IsGrounded() )
		{
			if( CombatRandom.Range(seedID, 0f, 1f, "CheckMemorableDeath") < memorableDeathDebugProbability )
			{
				// Only a blow that would actually kill qualifies: damage equal to the remaining
				// life counts as lethal.
				if( _attackResult.damage >= _attackResult.target.MyLifeModule.GetCurrentLife() )
				{
					CombatCamera.combatState.MemorableDeathCamera( _attackResult.attacker, _attackResult.target );

					_attackResult.attacker.MarkForMemorableDeath( true, _attackResult );
					_attackResult.target.MarkForMemorableDeath( false, _attackResult );

					_attackResult.attacker.FighterMovementRotation.LookAtPoint( _attackResult.target.transform.position, true, null );
					// The target is snapped onto the attacker's position and rotation so the
					// paired finishing animation lines up; snapping to desired positions is turned
					// off next so movement doesn't pull them apart again.
					_attackResult.target.transform.position = _attackResult.attacker.transform.position;
					_attackResult.target.transform.rotation = _attackResult.attacker.transform.rotation;

					_attackResult.attacker.ToggleSnapToDesiredPosition( false, default( Vector3 ) );
					_attackResult.target.ToggleSnapToDesiredPosition( false, default( Vector3 ) );

					_attackResult.target.MyAnimator.SetInteger( _attackResult.target.animationSelectorParameter, (int)_attackResult.target.MemorableDeathReceiver );
					_attackResult.target.MyAnimator.SetTrigger( _attackResult.target.animationMemorableDeathParameter );

					return true;
				}
			}
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public float GetTrapsDamage()
	{
		// Takes the minimum of the health stat's level selected by the snapshot's loot meta level
		// and scales it by 0.4; e.g. a minValue of 500 gives 200 damage. The level index is used
		// unchecked, so it must lie within healthStat.levels.
		return healthStat.levels[MatchSnapshot.lootMetaLevel].minValue * 0.4f;
	}

}
