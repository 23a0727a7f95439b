/*
 * Tracks one capture point on the clan-war map: its static layout is copied in by SetupFromParser,
 * then Initialize binds it to the graph, a tier and the current war state. The signed Score
 * decides ownership, positive toward my team and negative toward the enemy, with each side's
 * per-tier dead zone as the threshold. My and enemy team options are built from this point and its
 * mirror, depending on which team the local player is on. Score changes raise OnStateChange here
 * and on every neighbour, because a neighbour's attack eligibility depends on who owns this point.
 */
using System;
using System.Collections.Generic;

[Serializable]
public partial class ClanWarsCapturePoint {
    public int index;
    public string arenaName;
    /// <summary>
    /// Copied into team options as-is; not read elsewhere in this class.
    /// </summary>
    public ScenarioTrapPreset trapPreset;
    public float multiplier;
    public FighterClassRestrictionsSV[] fighterClassRestrictions;
    [UnityEngine.Range (-1, 1)]
    public float difficulty;
    /// <summary>
    /// Indexed by clan-war tier, so each entry is the score magnitude needed to take ownership at
    /// that tier.
    /// </summary>
    public int[] deadzone;
    public bool isBase;
    /// <summary>
    /// Indexed by tier like deadzone; CanCombat treats the entry as the score at which no more
    /// attacks are allowed.
    /// </summary>
    public int[] scoreClamp;
    /// <summary>
    /// Graph indices of adjacent points, used to check connection and to refresh their state after
    /// a score change.
    /// </summary>
    public int[] neighbours;
    /// <summary>
    /// Graph index of the matching point on the other team's side of the map.
    /// </summary>
    public int mirror;
    public RewardCollection reward;
    public int clanFameReward;

    public event OnStateChangeDelegate OnStateChange;
    public delegate void OnStateChangeDelegate (ClanWarsCapturePoint _capturePoint);

    private int clanWarTier;
    /// <summary>
    /// Two copies of the same last score, so the map view and the window view can each consume it
    /// once, independently.
    /// </summary>
    private int userLatestScoreWindow = 0;
    private int userLatestScoreMap = 0;
    /// <summary>
    /// Start of the window in which GetLatestScoreAndConsume still hands out the stored score.
    /// </summary>
    private DateTime latestScoreTimeStamp;

    public CapturePointOwner Owner { get; private set; }
    public int Score { get; private set; }
    public partial class TeamCapturePointOptions {
        public CapturePointOwner owner;
        public int combatIndex;

        public float multiplier;
        public float difficulty;
        public int deadZone;
        public int scoreClamp;
        public bool isBase;
        public RewardCollection reward;
        public FighterClassRestrictionsSV[] classRestrictions;
        public int clanFameReward;

        public TeamCapturePointOptions (CapturePointOwner _owner, int _combatIndex, float _multiplier, float _difficulty, int _deadZone, int _scoreClamp, bool _isBase, RewardCollection _reward, FighterClassRestrictionsSV[] _classRestrictions, int _clanFameReward) {
            owner = _owner;
            combatIndex = _combatIndex;
            multiplier = _multiplier;
            difficulty = _difficulty;
            deadZone = _deadZone;
            scoreClamp = _scoreClamp;
            isBase = _isBase;
            reward = _reward;
            classRestrictions = _classRestrictions;
            clanFameReward = _clanFameReward;
        }
    }
    public DateTime ConqueredDate { get; private set; }
    public TeamCapturePointOptions MyTeamOptions { get; private set; }
    public TeamCapturePointOptions EnemyTeamOptions { get; private set; }
    public DateTime PlayerNextAttack { get; private set; }

    #region Public API
    public void SetupFromParser (int _index, string _arenaName, ScenarioTrapPreset _trapPreset,
        float _multiplier, float _difficulty, int[] _deadZones, bool _isTeamBase, int[] _scoreClamp,
        int[] _neighbours, int _mirror, RewardCollection _reward,
        FighterClassRestrictionsSV[] _figherRestrictions,
        int _fameReward) {

        index = _index;
        arenaName = _arenaName;
        trapPreset = _trapPreset;
        multiplier = _multiplier;
        difficulty = _difficulty;
        deadzone = _deadZones;
        isBase = _isTeamBase;
        scoreClamp = _scoreClamp;
        neighbours = _neighbours;
        mirror = _mirror;
        reward = _reward;
        clanFameReward = _fameReward;
        fighterClassRestrictions = _figherRestrictions;
    }

    /// <summary>
    /// clanWarTier must be stored before SetTeamOptions runs, because it indexes the tier arrays;
    /// SetOwner runs last because it reads both options' dead zones.
    /// </summary>
    public void Initialize (ClanWarsGraph _graph,
        bool _myTeamIsTeam1, int _clanWarTier,
        int _score, DateTime _conqueredTime, DateTime _playerCooldown,
        List<ClanWarDetails.WarAttackerEntry> _attackersRanking) {
        graph = _graph;
        clanWarTier = _clanWarTier;
        Score = _score;
        ConqueredDate = _conqueredTime;
        PlayerNextAttack = _playerCooldown;
        AttackersRanking = _attackersRanking;

        // When the local player is Team2, their settings come from the mirror point, so each side
        // is always described in its own terms.
        ClanWarsCapturePoint mirrorPoint = graph.GetCapturePoint (mirror);
        if (_myTeamIsTeam1) {
            //I'm Team1
            MyTeamOptions = SetTeamOptions (this, isBase);
            EnemyTeamOptions = SetTeamOptions (mirrorPoint, false);
        } else {
            //I'm Team2
            MyTeamOptions = SetTeamOptions (mirrorPoint, mirrorPoint.isBase);
            EnemyTeamOptions = SetTeamOptions (this, false);
        }

        SetOwner ();
    }

    /// <summary>
    /// Owner is copied from the point at call time, before Initialize runs SetOwner, and SetOwner
    /// later updates only MyTeamOptions.owner.
    /// </summary>
    public TeamCapturePointOptions SetTeamOptions (ClanWarsCapturePoint _capturePoint, bool _isBase) {
        TeamCapturePointOptions options = new TeamCapturePointOptions (
            _capturePoint.Owner,
            _capturePoint.index,
            _capturePoint.multiplier,
            _capturePoint.difficulty,
            _capturePoint.deadzone[clanWarTier],
            _capturePoint.scoreClamp[clanWarTier],
            _isBase,
            _capturePoint.reward,
            _capturePoint.fighterClassRestrictions,
            _capturePoint.clanFameReward);
        return options;
    }

    public void UpdateScore (int _score) {
        // Setting the same score again fires no events and refreshes no neighbours.
        if (Score != _score) {
            Score = _score;
            SetOwner ();
            if (OnStateChange != null)
                OnStateChange (this);
            // Neighbours are looked up straight from clanWarsCapturePoints by index, unlike
            // CanCombat, which goes through GetCapturePoint and skips nulls.
            for (int i = 0; i < neighbours.Length; i++) {
                graph.clanWarsCapturePoints[neighbours[i]].ForceRefresh ();
            }
        }

    }

    public void UpdateCooldown (DateTime _nextAttack) {
        PlayerNextAttack = _nextAttack;
    }

    /// <summary>
    /// Scores accumulate from the conquest time in units of _sampleTime seconds times the owner's
    /// multiplier: owned 600 s with _sampleTime 60 and multiplier 1.5 gives 10 samples, so 15.
    /// </summary>
    public float GetScore (float _sampleTime, DateTime _serverTime) {
        float timeToReturnScore = 0;
        DateTime conquerDate = ConqueredDate;
        // Holdings older than ten days, and unowned points, yield 0.
        bool conquredDateValid = conquerDate.AddDays(10) > _serverTime;
        if (Owner != CapturePointOwner.NONE && conquredDateValid) {
            TimeSpan timeOwned = _serverTime - ConqueredDate;
            float samples = (float)timeOwned.TotalSeconds / _sampleTime;
            if (Owner == CapturePointOwner.ENEMY) {
                timeToReturnScore = samples * EnemyTeamOptions.multiplier;
            } else {
                timeToReturnScore = samples * MyTeamOptions.multiplier;
            }
        }

        return timeToReturnScore;
    }

    public bool CanCombat () {
        string tempError = string.Empty;
        return CanCombatWithErrors(ref tempError);
    }

    public bool CanCombat (ref string _error) {
        return CanCombatWithErrors(ref _error);
    }

    /// <summary>
    /// Checks run in order and later ones override: connection, then the max-score check, then the
    /// cooldown, so the cooldown error wins when several apply; on success _error still holds the
    /// first message, so only the return value says whether combat is allowed.
    /// </summary>
    private bool CanCombatWithErrors (ref string _error) {
        bool combatableWithNeighbours = false;
        _error = "CANT_COMBAT_NO_CONNECT";
        for (int i = 0; i < neighbours.Length; i++) {
            ClanWarsCapturePoint neighbour = graph.GetCapturePoint (neighbours[i]);
            if (neighbour == null)
                continue;

            if (neighbour.Owner == CapturePointOwner.MYTEAM) {
                combatableWithNeighbours = true;
                break;
            }
        }

        // Your own base, or a point you already hold, counts as connected even without an owned
        // neighbour.
        if (MyTeamOptions.isBase || Owner == CapturePointOwner.MYTEAM) {
            combatableWithNeighbours = true;
        }

        // Exact equality, so a score past the clamp does not trigger this block.
        if (MyTeamOptions.scoreClamp == Score) {
            _error = "CANT_COMBAT_ERROR_REACH_MAX_POINTS";
            combatableWithNeighbours = false;
        }

        if (PlayerNextAttack > TimeManager.Instance.GetServerTime()) {
            combatableWithNeighbours = false;
            _error = "CAN_COMBAT_ERROR_WAIT_UNTIL_COOLDONW";
        }
        return combatableWithNeighbours;
    }

    public int GetGraphIndex () {
        return index;
    }

    public int GetMirroredGraphIndex () {
        return mirror;
    }

    public int GetDeadZone (ClanTier _tier) {
        return deadzone[(int) _tier];
    }

    public int GetScoreClamp (ClanTier _tier) {
        return scoreClamp[(int) _tier];
    }

    public float GetScoreMultiplier () {
        return multiplier;
    }

    public int[] GetNeighbours () {
        return neighbours;
    }

    /// <summary>
    /// Thresholds come from ClanWarsManager: with maxNormalDifficulty 0.3 and maxHardDifficulty
    /// 0.7, 0.5 maps to HARD and 0.7 to EPIC, since both comparisons are strict.
    /// </summary>
    public MatchDifficulties GetDifficulty (float _difficulty) {
        MatchDifficulties diff = MatchDifficulties.NONE;
        if (_difficulty < ClanWarsManager.Instance.maxNormalDifficulty) {
            diff = MatchDifficulties.NORMAL;
        } else if (_difficulty < ClanWarsManager.Instance.maxHardDifficulty) {
            diff = MatchDifficulties.HARD;
        } else {
            diff = MatchDifficulties.EPIC;
        }
        return diff;
    }
    public void UpdateConquerDate (DateTime _conquerDate) {
        ConqueredDate = _conquerDate;
    }

    /// <summary>
    /// Raises OnStateChange without changing anything; UpdateScore calls this on neighbours.
    /// </summary>
    public void ForceRefresh () {
        if (OnStateChange != null) {
            OnStateChange (this);
        }
    }

    /// <summary>
    /// Resets the consume window, so both copies can be taken again from now.
    /// </summary>
    public void SetupUserLatestScore (int _score) {
        userLatestScoreWindow = _score;
        userLatestScoreMap = _score;
        latestScoreTimeStamp = TimeManager.Instance.GetServerTime ();
    }

    /// <summary>
    /// The map flag takes priority when both are set; with neither set the map copy is returned
    /// without being consumed.
    /// </summary>
    public int GetLatestScoreAndConsume (float _ignoreAfterThisTimeInSeconds,
        bool _consumeFromMap, bool _consumeFromWindow) {
        int score = 0;
        if (_consumeFromMap) {
            score = GetLatestScoreAndConsume (_ignoreAfterThisTimeInSeconds, ref userLatestScoreMap);
        } else if (_consumeFromWindow) {
            score = GetLatestScoreAndConsume (_ignoreAfterThisTimeInSeconds, ref userLatestScoreWindow);
        }else {
            score = userLatestScoreMap;
        }
        return score;
    }

    /// <summary>
    /// Inside the window the value is returned and zeroed, so a second call gives 0; after it, 0 is
    /// returned and the stored value is left untouched.
    /// </summary>
    private int GetLatestScoreAndConsume (float _ignoreAfterThisTimeInSeconds, ref int _scoreValue) {
        DateTime serverTime = TimeManager.Instance.GetServerTime();
        TimeSpan timeElapsed = serverTime - latestScoreTimeStamp;
        int consumedScore = 0;
        if (timeElapsed.TotalSeconds <= _ignoreAfterThisTimeInSeconds) {
            consumedScore = _scoreValue;
            _scoreValue = 0;
        }
        return consumedScore;
    }

    #endregion

    #region Private API
    private void SetOwner () {
        // Zero counts toward the enemy branch, so with a dead zone of 0 a score of 0 makes the
        // enemy the owner.
        if (Score > 0) {
            if (Score >= MyTeamOptions.deadZone) {
                Owner = CapturePointOwner.MYTEAM;
                MyTeamOptions.owner = Owner;
            } else {
                Owner = CapturePointOwner.NONE;
                MyTeamOptions.owner = Owner;
            }
        } else {
            // Enemy ownership needs the score at or below the negated enemy dead zone: with
            // deadZone 50, -50 is ENEMY and -49 is NONE.
            if (Score <= -EnemyTeamOptions.deadZone) {
                Owner = CapturePointOwner.ENEMY;
                MyTeamOptions.owner = Owner;
            } else {
                Owner = CapturePointOwner.NONE;
                MyTeamOptions.owner = Owner;
            }
        }
    }
    #endregion

    /// <summary>
    /// Stored from Initialize as given; this class does not read it.
    /// </summary>
    public System.Collections.Generic.List<ClanWarDetails.WarAttackerEntry> AttackersRanking;
}
