/*
 * Declares the public surface of a Unity combat manager component: an enum of exit reasons,
 * handler delegates, combat events, and the match and subsystem references it exposes. Most
 * properties have private setters, so other parts of CombatManager assign them, while outside code
 * reads them and subscribes to events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public partial class CombatManager : MonoBehaviour
{
	#region Events

	/// <summary>
	/// Subscribers to OnExit receive one of these values.
	/// </summary>
	public enum EXIT_REASON
	{
		MATCH_ENDED,
		MATCH_ENDED_BACK_TO_MAP,
		FIND_NEXT,
		EXIT,
		ERROR,
		TIME_OUT,
		CONNECTION_LOST,
		REPLAY_EXIT,
		SURRENDER_BEFORE_BATTLE,
		SURRENDER_DURING_BATTLE,
		CHAINED_MATCH_NEXT_COMBAT,
		CHAINED_MATCH_GIVE_UP
	}

	/// <summary>
	/// OnFighterAdded and OnFighterRemoved share this signature.
	/// </summary>
	public delegate void HandleFighterAdded(AbstractFighter _fighter, bool _isPlayer);
	public delegate void HandleShowingResults(MatchResult _matchResult, float _animationTime);
	public delegate void HandleLastDeathState(bool _gameOver, bool _surrender, bool _thereAreMoreRounds);
	public delegate void HandleShowingMultiChests(MatchResult _results, MultiChestsController _multiChestController, float _delay);

	/// <summary>
	/// These two events are static, so handlers attach to the type rather than an instance and stay
	/// attached until removed.
	/// </summary>
	public static event CombatManagerEventHandler OnCombatStarted;
	public static event CombatManagerEventHandler OnAllEnemiesInitialized;
	public event HandleShowingResults OnShowingResults;
	public event HandleLastDeathState OnLastDeathState;
	public event HandleNextRound OnNextRoundConfigured;
	public event HandleShowingChest OnShowingChest;
	public event HandleShowingMultiChests OnShowingMultiChests;
	public event HandleFighterAdded OnFighterAdded;
	public event HandleFighterAdded OnFighterRemoved;
	public event Action<EXIT_REASON> OnExit;
	public event Action<bool> OnAutoModeModified;
	#endregion
	#region Properties

	public int RoundIndex { get; private set; }
	public GFFGrid Grid { get; private set; }
	public SkillsManager SkillsManager { get; private set; }
	public TurnsManager TurnsManager { get; private set; }
	public CombatTimeController CombatTimeController { get; private set; }

	public BaseMatch BaseMatch { get; private set; }
	public MatchSnapshot MatchSnapshot { get; private set; }
	public SerializableChainedMatch ChainedMatch { get; private set; }
	/// <summary>
	/// Derived rather than stored: a chained match is any non-null ChainedMatch.
	/// </summary>
	public bool IsChainedMatch => ChainedMatch != null;

	public MatchResult MatchResults { get; private set; }
	public CombatDebugCamera CombatCamera { get; private set; }
	/// <summary>
	/// ExploreMode and Stats have public setters, so outside code may replace them.
	/// </summary>
	public bool ExploreMode { get; set; }
	public CombatStats Stats { get; set; }
	public List<FighterClassRestrictionsSV> ClassRestrictions { get; private set; }
	public ReplayManager ReplayManager { get; private set; }
	
	/// <summary>
	/// Kept apart from MatchResults, so a replay's result does not overwrite it.
	/// </summary>
	public MatchResult ReplayMatchResult { get; private set; }
	#endregion
}
