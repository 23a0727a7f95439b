/*
 * Answers queries about the fight in progress: which fighters are on each side, their lifetime
 * totals and power, how long combat has run, whether more rounds follow, and whether the AI-driven
 * auto mode is on. It also picks and attaches a combat module for the match type. Fighter lookups
 * go through GetFighters, which reads the fighters array, or tempFightersList when that array is
 * null or empty, and filters it by tag and FSM state in FilterGladiatorsByTag. After
 * ToggleCachePlayerAndEnemyFighters(true), the per-side arrays captured at that moment are
 * returned instead, until caching is switched off or ClearAllFighters runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class CombatManager : MonoBehaviour
{
	/// <summary>
	/// Pairs a match type with the module prefab to spawn for it; SearchAndInitializeModule uses
	/// the first entry whose type matches.
	/// </summary>
	[Serializable]
	public class ModuleTypeAndPrefab
	{
		public CombatModule modulePrefab;
		public MatchTypes type;
	}

	/// <summary>
	/// Returns the first entry in ClassRestrictions whose fighterType matches, or null when none
	/// does.
	/// </summary>
	public FighterClassRestrictionsSV GetFighterClassRestriction(FighterTypes _fighter)
	{
		FighterClassRestrictionsSV result = null;
		foreach (FighterClassRestrictionsSV classRestrictions in ClassRestrictions)
		{
			if (classRestrictions.fighterType != _fighter)
			{
				continue;
			}

			result = classRestrictions;
			break;
		}

		return result;
	}

	public int GetCombatLengthInSeconds()
	{
		DateTime _endTime;

		// In the results or chest state the stored end time freezes the duration; otherwise it
		// keeps growing with the clock. A start at 10:00:00 and now 10:01:29.6 gives 89.6 s, which
		// rounds to 90.
		if ( Fsm.GetCurrentState() == shwoingResultsState || Fsm.GetCurrentState() == chestState )
		{
			_endTime = combatEndDate;
		}
		else
		{
			_endTime = DateTime.Now;
		}

		TimeSpan _duration = _endTime - combatStartedDate;

		return Mathf.RoundToInt( ( float ) _duration.TotalSeconds );
	}


	public int GetCombatPower()
	{
		// A nonzero snapshot total wins; zero falls back to summing the power of the enemy
		// fighters the state filter currently lets through.
		int _power = MatchSnapshot.totalPower;

		if ( _power == 0 )
		{
			AbstractFighter[] _enemyFighters = GetFighters( false, null, false, false );

			for ( int i = 0; i < _enemyFighters.Length; i++ )
			{
				AbstractFighter _fighter = _enemyFighters[ i ];
				_power += _fighter.MyStats.GetPower( false );
			}
		}
		
		return _power;
	}


	// Public methods
	public void SwitchAutoMode()
	{
		if ( skillsAIDirector.attackerEvaluator.IsEnabled() )
		{
			ToggleAutoMode( false );
		}
		else
		{
			ToggleAutoMode( true );
		}
	}


	/// <summary>
	/// The event fires only when the evaluator's state actually changes, so enabling while already
	/// enabled, or disabling while off, does nothing. Turning it on also records autoModeUsed in
	/// the stats.
	/// </summary>
	public void ToggleAutoMode( bool _toggle )
	{
		bool _invoke = false;
		if (_toggle && !skillsAIDirector.attackerEvaluator.IsEnabled())
		{
			Instance.Stats.autoModeUsed = true;
			skillsAIDirector.attackerEvaluator.Resume(1);
			_invoke = true;
		}
		else if (!_toggle)
		{
			if (skillsAIDirector.attackerEvaluator.IsEnabled() )
			{
				skillsAIDirector.attackerEvaluator.Stop();
				_invoke = true;
			}
			
		}

		// Listeners receive the evaluator's state as it is after the change.
		if (_invoke && OnAutoModeModified != null)
		{
			OnAutoModeModified(skillsAIDirector.attackerEvaluator.IsEnabled());
		}
	}


	public bool IsAutoModeEnabled()
	{
		return skillsAIDirector.attackerEvaluator.IsEnabled();
	}


	public float GetTeamNormalizeLife( bool _isPlayer )
	{
		float _accumLife = 0;
		float _maxLife = 0;

		// Sums current and maximum life over the filtered side, e.g. 30 + 50 of 100 + 100 gives
		// 0.4.
		AbstractFighter[] _fighters = GetFighters( _isPlayer, null, false, false );

		for ( int i = 0; i < _fighters.Length; i++ )
		{
			AbstractFighter _fighter = _fighters[ i ];
			_accumLife += _fighter.MyLifeModule.GetCurrentLife();
			_maxLife += _fighter.MyLifeModule.maxLife;
		}

		// With no fighters on that side both sums are zero, so zero is returned instead of
		// dividing 0/0.
		return ( _maxLife > 0 ) ? Mathf.Clamp01( _accumLife / _maxLife ) : 0f;
	}

	public void TogglePause( bool _pause )
	{
		CombatPaused = _pause;
		CombatTimeController.Pause( CombatPaused );
	}


	public NewCombatHud GetCombatHud()
	{
		return newCombatHud;
	}


	/// <summary>
	/// With _offset the next round index is tested. With maxRounds 3 and RoundIndex 2, no offset
	/// gives 2 &lt; 3 (true) and offset gives 3 &lt; 3 (false). ROUNDS_HORDE always reports more
	/// rounds.
	/// </summary>
	public bool ThereAreMoreRounds( bool _offset )
	{
		int _offsetInt = ( _offset ) ? 1 : 0;

		bool _isRoundsMode = MatchSnapshot.mode == MatchMode.ROUNDS || MatchSnapshot.mode == MatchMode.ROUNDS_HORDE || MatchSnapshot.mode == MatchMode.ROUNDS_SURVIVAL;

		bool _moreRounds = RoundIndex + _offsetInt < MatchSnapshot.maxRounds || MatchSnapshot.mode == MatchMode.ROUNDS_HORDE;
		return _isRoundsMode && _moreRounds;
	}


	public AbstractFighter[] GetFighters( bool _isPlayer, FighterTypes _type )
	{
		List<AbstractFighter> _tempList = new List<AbstractFighter>();

		foreach (AbstractFighter _fighter in GetFighters( _isPlayer, null, false, false ))
		{
			// FighterTypes.ALL keeps every fighter; any other type keeps only exact matches from
			// the default filtered list.
			if (_fighter.type != _type && _type != FighterTypes.ALL)
			{
				continue;
			}

			_tempList.Add(_fighter);
		}

		return _tempList.ToArray();
	}


	public AbstractFighter[] GetFighters( bool _isPlayer, AbstractFighter _excludeFighter = null, bool _ignoreConditions = false, bool includeBanners = false )
	{
		// With caching on, the exclude, ignore-conditions and banner arguments are not applied;
		// the caches were built with banners included.
		if (fightersCacheEnabled)
		{
			return (_isPlayer) ? playerFightersCache : enemyFightersCache;
		}
		string _tag = ( _isPlayer ) ? playerTag : enemyTag;
		AbstractFighter[] _fightersArray = fighters == null || fighters.Length == 0 ? tempFightersList.ToArray() : fighters;
		return FilterGladiatorsByTag( _tag, _fightersArray, _excludeFighter, _ignoreConditions, includeBanners );
	}

	public AbstractFighter[] GetFighters()
	{
		return fighters.Length != 0 ? fighters : tempFightersList.ToArray();
	}

	public AbstractFighter[] FilterGladiatorsByTag(string _tag, AbstractFighter[] _fighters, AbstractFighter _excludeFighter = null, bool _ignoreConditions = false, bool includeBanners = false)
	{
		// One shared list is reused on every call, so the result is copied out with ToArray before
		// returning.
		filteredFightersCache.Clear();

		var currentState = Fsm.GetCurrentState();

		foreach (AbstractFighter _fighter in _fighters)
		{
			if (_fighter == null)
			{
				continue;
			}

			bool _stateCondition;

			// A fighter passes when conditions are ignored, or when combat is running and it is
			// alive. Otherwise it passes only outside both the combat and last-death states: dead
			// fighters drop out during combat, every fighter drops out in last-death, and all,
			// dead or not, remain elsewhere.
			if ( !_ignoreConditions && !( currentState == combatState && !_fighter.IsDead()) )
			{
				_stateCondition = currentState != combatState && currentState != lastDeathState;
			}
			else
			{
				_stateCondition = true;
			}

			// Exclusion compares by reference.
			if (_stateCondition && _fighter.CompareTag(_tag) && (_excludeFighter == null || (_excludeFighter != null && _fighter != _excludeFighter)))
			{
				filteredFightersCache.Add(_fighter);
			}
		}
		
		if ( includeBanners )
		{
			// Any tag other than playerTag is treated as the enemy side. Banner fighters are added
			// without the state or exclude checks.
			var _isPlayer = _tag == playerTag;
			var _bannersList = TargetBanner.GetBanners( _isPlayer );
			foreach ( var _banner in _bannersList )
			{
				if ( _banner == null )
				{
					continue;
				}

				filteredFightersCache.Add( _banner.Fighter );
			}
		}

		return filteredFightersCache.ToArray();
	}


	/// <summary>
	/// Returns the first fighter with data whose id matches, from the fighters array or the
	/// temporary list. Only if none is found and dead fighters are requested is the dead player
	/// list for this round searched. Null when nothing matches.
	/// </summary>
	public AbstractFighter GetFighter( string _id, bool _includeDeadFighters = false )
	{
		AbstractFighter _fighter = null;

		AbstractFighter[] _array = null;

		if ( fighters == null || fighters.Length == 0 )
		{
			_array = tempFightersList.ToArray();
		}
		else
		{
			_array = fighters;
		}
			
		for ( int i = 0; i < _array.Length; i++ )
		{
			AbstractFighter _fighterCache = _array[ i ];
			if ( !_fighterCache.HasData() )
			{
				continue;
			}

			if ( _fighterCache.Data.id == _id )
			{
				_fighter = _fighterCache;
				break;
			}
		}

		if ( _fighter == null )
		{
			if ( _includeDeadFighters && deadPlayerFightersInThisRound.Count > 0 )
			{
				foreach ( AbstractFighter _deadFighter in deadPlayerFightersInThisRound )
				{
					if ( !_deadFighter.HasData() )
					{
						continue;
					}
					if ( _deadFighter.Data.id == _id )
					{
						_fighter = _deadFighter;
						break;	
					}
				}
			}
		}

		return _fighter;
		
	}


	/// <summary>
	/// Caching is also switched off, so later GetFighters calls read the now-empty collections
	/// instead of stale caches.
	/// </summary>
	public void ClearAllFighters()
	{
		// Clear cache
		playerFightersCache = null;
		enemyFightersCache = null;

		// Clear fighters
		tempFightersList.Clear();
		fighters = new AbstractFighter[]{};

		// Reset flag
		fightersCacheEnabled = false;
	}

	public bool IsFighterDead( string _fighterId, bool _isAttacker )
	{
		// Attacker and defender deaths are kept in separate dictionaries keyed by fighter id.
		var _deadFighters = _isAttacker ? deadAttackerFighters : deadDefenderFighters;

		return _deadFighters.ContainsKey( _fighterId );
	}


	/// <summary>
	/// Enabling takes a snapshot now, banners included; fighters added or killed afterwards are not
	/// reflected until caching is toggled again.
	/// </summary>
	public void ToggleCachePlayerAndEnemyFighters( bool _toggle )
	{
		// Disabling FighterCache
		if ( _toggle == false )
		{
			playerFightersCache = null;
			enemyFightersCache = null;

		}
		// Enabling FighterCache
		else
		{
			playerFightersCache = GetFighters( true, null, false, true );
			enemyFightersCache = GetFighters( false, null, false, true );
		}

		fightersCacheEnabled = _toggle;
	}

	public bool PlayerIsAttacker()
	{
		var _isPlayer = MatchSnapshot.playerInfo.ItsMe( GameFSM.userSaveGame.GetUserInfo() );
		var _isEnemy = MatchSnapshot.enemyInfo.ItsMe( GameFSM.userSaveGame.GetUserInfo() );

		// False only when the local user matches the enemy info and not the player info.
		return _isPlayer || !_isEnemy;
	}

	private bool RecordReplay()
	{
		bool result = false;
		// The debug flag forces recording regardless of the match setting.
		if (ReplayManager.debugSaveReplay)
		{
			result = true;
		}
		else
		{
			result = BaseMatch.recordReplay;
		}

		return result;
	}


	public void SearchAndInitializeModule( MatchSnapshot _matchSnapshot )
	{
		// Search module type and prefab
		ModuleTypeAndPrefab _moduleTypeAndPrefab = null;
		foreach(ModuleTypeAndPrefab _pair in moduleTypesAndPrefabs)
		{
			if (_pair.type == _matchSnapshot.type)
			{
				_moduleTypeAndPrefab = _pair;
				break;
			}
		}

		// Instantiate and initialize new module
		CombatModule _newModule = null;
		if (_moduleTypeAndPrefab != null)
		{
			_newModule = Instantiate( _moduleTypeAndPrefab.modulePrefab );
		}
		else
		{
			_newModule = Instantiate( defaultModule );
		}

		// Passing false keeps the prefab's local position, rotation and scale under this object;
		// the module is initialized only after being parented.
		_newModule.transform.SetParent( transform, false );
		_newModule.Initialize( this );
	}

	static CombatManager()
	{
		REPLAY_ERROR_TITLE_KEY = "REPLAY_ERROR_TITLE";
		REPLAY_ERROR_MSG_KEY = "REPLAY_ERROR_MSG";
		seedID = "Combat";
	}


	public partial class IntroState : FSM.FSMState
	{
		public override void Init()
		{
			base.Init();
			// The cast uses as, so myOwner is null if the owner is not a CombatManager.
			myOwner = owner as CombatManager;
		}

	}

	private void PrintReplayData()
	{
		// Unpauses, then reads round 0 of the replay result. In debug builds or with the developer
		// menu enabled it returns before touching any life values.
		TogglePause(false);

		bool _isDebug = Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled;
		MatchResult.RoundResult _roundResult = ReplayMatchResult.GetRoundResult(0);
		if (_isDebug)
		{
			return;
		}

		foreach (var _fighterResultPair in _roundResult.winnerFightersResults)
		{
			// Winners get their recorded normalized health and losers zero. Ids not found among
			// living fighters are skipped.
			var _winner = Instance.GetFighter(_fighterResultPair.Key, false);
			if (_winner == null)
			{
				continue;
			}
			_winner.MyLifeModule.SetLifeProgress(_fighterResultPair.Value.normalizedHealth);
		}

		foreach (var _fighterResultPair in _roundResult.loserFighterResults)
		{
			var _loser = Instance.GetFighter(_fighterResultPair.Key, false);
			if (_loser == null)
			{
				continue;
			}
			_loser.MyLifeModule.SetLifeProgress(0);
		}	
	}
	
	private void ReplayManagerOn_OnFinishLogicalRoundReplayMatch(bool obj)
	{
		// The round flag passed in is ignored; the match is always exited as ended.
		Exit(EXIT_REASON.MATCH_ENDED, true, false);
	}
}
