/*
 * CombatManager exposes a static Instance with a private setter and creates one object per FSM
 * state together with the manager. It also holds inspector settings and runtime caches of
 * fighters, dead-fighter tallies and round results. Each nested state keeps its own private
 * myOwner, which the shown states fill from owner in Init, so Init must run before Enter uses it.
 * The only method defined here builds a lazy query over attack results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The fields and states that the other CombatManager pieces read: scene references and tuning
/// values set on the component, the FSM states and the per-match bookkeeping.
/// </summary>
public partial class CombatManager : MonoBehaviour
{
	public static CombatManager Instance { get; private set; }

	private static readonly string REPLAY_ERROR_TITLE_KEY;
	private static readonly string REPLAY_ERROR_MSG_KEY;
	private static readonly string seedID;

	#region States
	/// <summary>
	/// Each state object is built once and reused on every entry, so values a state sets in Enter,
	/// such as NextRoundState.GameOver, stay until that state is entered again.
	/// </summary>
	public IntroState introState = new IntroState();
	public IdleState idleState = new IdleState();
	public PlaceFighterState placeFighterState = new PlaceFighterState();
	public CombatState combatState = new CombatState();
	public LastDeathState lastDeathState = new LastDeathState();
	/// <summary>
	/// NextRoundState changes to this state by this field when the battle stops, passing the
	/// gameOver and surrender keys.
	/// </summary>
	public ShowingResultsState shwoingResultsState = new ShowingResultsState();
	public ShowingChestState chestState = new ShowingChestState();
	public NextRoundState nextRoundState = new NextRoundState();
	public SelectPowerUpState selectPowerUpState = new SelectPowerUpState();
	#endregion

	#region Set on the component
	public bool skipIntro;
	public float defaultTimeScale = 1f;
	public AUTO_MODE autoMode = AUTO_MODE.PLAYER_MANUAL;
	public float placeFighterSecurityMargin = 1f;
	public float memorableDeathDebugProbability;
	public float damagePercentBecauseHitOnWall;
	public FighterStatSO healthStat;
	public ActiveSkillSO testTargetSkillForAllFighters;

	public string playerTag = "Player";
	public string enemyTag = "Enemy";
	public string playerLayer = "Player";
	public string enemyLayer = "Enemy";
	public string dragFighterAreaTag;

	public AudioClip mainMusic;
	public AudioClip musicForDefensiveConfig;
	public AudioClip surrenderSound;

	/// <summary>
	/// Between rounds, NextRoundState raises the player's points with IncreasePointsForNewRound and
	/// resets the enemy's points. SelectPowerUpState then initializes both managers, or only the
	/// player's on a retry.
	/// </summary>
	public SkillPointsManager skillPointsManagerPlayer;
	public SkillPointsManager skillPointsManagerEnemy;
	public SkillsAIDirector skillsAIDirector;
	public ScreenResolutionChanger screenResolutionChanger;
	public CombatModule defaultModule;
	public List<ModuleTypeAndPrefab> moduleTypesAndPrefabs = new List<ModuleTypeAndPrefab>();
	#endregion

	#region Runtime
	private bool _combatPaused;
	private MatchIntro _matchIntro;
	private List<MatchResult.RoundResult> _roundResults;
	private SoftOrderSystem _SoftOrderSystem;
	private FSM _Fsm;
	private CombatModule CombatMod;
	private bool _initialized;
	private object _cachedFirstReference;
	private object _cachedSecondReference;

	private NewCombatHud newCombatHud;
	private GameObject dragVisibleArea;
	private bool updatingNavMesh;
	private bool instantiatingPlayerFighter;

	/// <summary>
	/// Starts as an empty array, so reading it before any fighters are set gives no entries instead
	/// of null; SelectPowerUpState splits it by the Player and Enemy tags.
	/// </summary>
	private AbstractFighter[] fighters = new AbstractFighter[0];
	private List<AbstractFighter> tempFightersList = new List<AbstractFighter>();
	private List<AbstractFighter> filteredFightersCache = new List<AbstractFighter>();
	private AbstractFighter[] playerFightersCache;
	private AbstractFighter[] enemyFightersCache;
	private bool fightersCacheEnabled;
	/// <summary>
	/// NextRoundState adds every dead fighter here before sending it to disappear, and clears the
	/// list only after a finished round, so entries remain during a game-over retry.
	/// </summary>
	private List<AbstractFighter> deadPlayerFightersInThisRound = new List<AbstractFighter>();
	private Dictionary<string, int> deadAttackerFighters = new Dictionary<string, int>();
	private Dictionary<string, int> deadDefenderFighters = new Dictionary<string, int>();

	private DateTime combatStartedDate;
	private DateTime combatEndDate;
	#endregion

	/// <summary>
	/// The fighters hit by one attack, each once, in the order of the results.
	/// </summary>
	public IEnumerable<AbstractFighter> GetAttackedFightersEnumerableByAttackResultsArray(AbstractFighter.AttackResult[] _attackResults)
	{
		// Null targets are removed before Distinct, so results targeting A, null, B, A give A, B.
		// The query is lazy and runs again each time it is enumerated, so it reflects the array's
		// contents at that moment.
		return _attackResults.Where(_result => _result.target != null).Select(_result => _result.target).Distinct();
	}

	public partial class IntroState
	{
		private CombatManager myOwner;
	}

	public partial class IdleState
	{
		private CombatManager myOwner;
	}

	public partial class PlaceFighterState
	{
		public bool isPlayer = true;
		public GameObject placeFighterFeedback;
		public AudioClip wrongPositionClip;
		public string outisdeGridErrorKey;
		public string trapCellErrorKey;
		public string occupiedCellErrorKey;
		public string minimumDistanceError;

		private CombatManager myOwner;
		private FighterData fighterData;
		private FighterData m_fighterBeingPlaced;
	}

	public partial class CombatState
	{
		public AudioClip crowdBoo;
		public AudioClip crowdCheers;

		private CombatManager myOwner;
		private int m_playerKilledFighters;
		private int m_totalEnemyKilledFighters;
		private int m_remainingPlayerFighters;
		private int m_remainingEnemyFighters;
	}

	public partial class LastDeathState
	{
		private CombatManager myOwner;
		private bool gameOver;
		private bool surrender;
	}

	public partial class ShowingResultsState
	{
		public ParticleSystem levelUpParticles;
		public string fighterPositionLeftAnchorTag;
		public string fighterPositionRightAnchorTag;

		private CombatManager myOwner;
		private bool gameOver;
	}

	public partial class ShowingChestState
	{
		/// <summary>
		/// ShowChestAfter instantiates this prefab once per anchor of MultiChestsAnchors, parents
		/// it to the anchor at zero local position and copies the anchor's rotation.
		/// </summary>
		public ChestController chestPrefab;
		public string chestPositionAnchorTag;

		private CombatManager myOwner;
		private ChestController singleChest;
	}

	public partial class NextRoundState
	{
		/// <summary>
		/// Set in Init with an as-cast from owner, so it is null when owner is not a CombatManager;
		/// Enter and RoundInitialization read it without checking.
		/// </summary>
		private CombatManager myOwner;
	}

	public partial class SelectPowerUpState
	{
		/// <summary>
		/// Filled in Init the same way; Enter relies on it to reach both skill point managers and
		/// the fighters array.
		/// </summary>
		private CombatManager myOwner;
	}
}
