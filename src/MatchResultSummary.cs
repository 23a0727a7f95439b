/*
 * Holds the outcome of one multiplayer match as two per-player records plus match-level fields
 * such as winner, date, event, difficulty and revenge state. Instances are built either from a
 * finished MatchResult, averaging each side's fighter results, or from a GSData payload whose keys
 * are read one by one. The query methods then compare stored ids against the local user's id from
 * GameFSM.userSaveGame, or against each other. GetWinner and GetLoser both require attacker to be
 * non-null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameSparks.Core;
using UnityEngine;

public class MatchResultSummary
{
    /// <summary>
    /// One side of the match. The parameterless constructor leaves every field at its default and
    /// is filled field by field by the GSData factory.
    /// </summary>
    public class UserDetails
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserDetails()
        {
        }

        /// <summary>
        /// Copies identity and fame from the player info, then averages the fighter results. For
        /// example, three fighters with health 1, 0.5 and 0, levels 5, 6 and 6, and power 100, 120
        /// and 131 give remainingLifePercentage 0.5, metalevel 5 and combatPowerMean 117.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserDetails(MatchSnapshot.MatchPlayerInfo _matchPlayerInfo, Dictionary<string, MatchResult.FighterResult> fighterResults)
        {
            cityLevel = _matchPlayerInfo.cityLevel;
            playerId = _matchPlayerInfo.id;
            name = _matchPlayerInfo.name;
            fame = _matchPlayerInfo.fame;
            playerPower = _matchPlayerInfo.bestThreeFightersPowerSum;
            // totalLevel is a float so the average keeps its fraction until the truncating cast
            // below. totalPower and remainingLifePercentage accumulate directly in the fields,
            // which start at zero on a new instance.
            float totalLevel = 0f;
            foreach (KeyValuePair<string, MatchResult.FighterResult> fighterResult in fighterResults)
            {
                remainingLifePercentage += fighterResult.Value.normalizedHealth;
                totalLevel += fighterResult.Value.level;
                totalPower += fighterResult.Value.power;
            }

            // The cast to float makes this a real division that RoundToInt then rounds: 351 / 3 =
            // 117, and 350 / 3 = 116.67 becomes 117.
            combatPowerMean = Mathf.RoundToInt((float) totalPower/fighterResults.Count);
            totalLevel /= fighterResults.Count;
            // The int cast truncates instead of rounding, so an average of 5.67 becomes 5.
            metalevel = (int) totalLevel;
            remainingLifePercentage /= fighterResults.Count;
        }

        public string playerId;
        public string name;
        public int cityLevel;
        public int metalevel;
        public int fame;
        public int totalPower;
        public int playerPower;
        public int combatPowerMean;
        public float remainingLifePercentage;
        public string gameDataUploadId;

        /// <summary>
        /// Only a non-empty gameDataUploadId counts. The MatchResult factory never sets it, so
        /// records built there return false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DataIsValidForRevenge()
        {
            return !string.IsNullOrEmpty(gameDataUploadId);
        }
    }

    public UserDetails attacker;
    public UserDetails defender;
    public DateTime matchDate;
    public int attackerFameDiff;
    public bool rewardClaimed;
    public string revengeTaken;
    public bool revengeSuccesful;
    public string winnerId;
    public string uploadId;
    public string eventId;
    public string gameVersion;
    public int compatibilityVersion;
    public string matchSnapshotId;
    public MatchDifficulties difficulty;

    /// <summary>
    /// Joins both player ids with the match date's default ToString output, which follows the
    /// current culture's date-time pattern. Equal ids therefore need the same players, the same
    /// date and the same culture.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetId()
    {
        return string.Format("{0}_{1}_{2}", attacker.playerId, defender.playerId, matchDate.ToString());
    }

    /// <summary>
    /// Summarises a finished match for local use. uploadId and the gameDataUploadId fields stay
    /// null here.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static MatchResultSummary CreateInstance(MatchResult _result)
    {
        MatchResultSummary _lastMatchSummary = new MatchResultSummary();

        MatchResultSummary.UserDetails _attacker = new MatchResultSummary.UserDetails(_result.GetAttackerInfo(),
            _result.GetAttackerFighterResults(0));
        MatchResultSummary.UserDetails _defender = new MatchResultSummary.UserDetails(_result.GetDefenderInfo(),
            _result.GetDefenderFighterResults(0));

        // Starts from the loser's fame total and switches to the winner's total only when the
        // attacker's id matches the winner info. The value is thus always the attacker's own fame
        // change.
        _lastMatchSummary.attackerFameDiff = _result.totalLoserFame;
        if (_result.GetWinnerInfo().id == _result.GetAttackerInfo().id)
            _lastMatchSummary.attackerFameDiff = _result.totalWinnerFame;

        _lastMatchSummary.winnerId = _result.winner.id;
        _lastMatchSummary.attacker = _attacker;
        _lastMatchSummary.defender = _defender;
        // ToUniversalTime converts a Local or Unspecified date from local time and leaves a Utc
        // date unchanged.
        _lastMatchSummary.matchDate = _result.matchSnapshot.date.ToUniversalTime();
        _lastMatchSummary.rewardClaimed = false;
        _lastMatchSummary.compatibilityVersion = _result.matchSnapshot.compatibilityVersion;
        // In a revenge match the attacker is the one taking revenge, so their id is stored. That
        // makes IsAvenged true right away.
        _lastMatchSummary.revengeTaken = _result.matchSnapshot.IsRevenge() ? _attacker.playerId : null;
        _lastMatchSummary.matchSnapshotId = _result.matchSnapshot.id;
        // Stores the loaded event's name, which LoadBaseMatch later uses to look the event up
        // again.
        _lastMatchSummary.eventId = _result.matchSnapshot.LoadBaseMatch<MultiplayerEvent>().GetName();
        _lastMatchSummary.gameVersion = _result.matchSnapshot.gameVersion;
        _lastMatchSummary.difficulty = _result.matchSnapshot.difficulty;

        return _lastMatchSummary;
    }

    /// <summary>
    /// Rebuilds a summary from GSData. Most numbers arrive as strings and go through Convert, which
    /// turns a null string into 0 and throws FormatException on empty or non-numeric text. Keys
    /// read with GetInt or GetNumber fall back to 0 when they yield null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static MatchResultSummary CreateInstance(GSData gsData)
    {
        MatchResultSummary _lastMatchSummary = new MatchResultSummary();

        _lastMatchSummary.defender = new MatchResultSummary.UserDetails();
        _lastMatchSummary.matchSnapshotId = gsData.GetString("matchSnapshotId");

        _lastMatchSummary.attacker = new MatchResultSummary.UserDetails();
        _lastMatchSummary.attacker.cityLevel = Convert.ToInt32(gsData.GetString("attackerCityLevel"));

        _lastMatchSummary.attacker.fame = Convert.ToInt32(gsData.GetString("attackerFame"));
        _lastMatchSummary.attacker.metalevel = Convert.ToInt32(gsData.GetString("attackerMetalevel"));
        _lastMatchSummary.attacker.name = gsData.GetString("attackerName");
        _lastMatchSummary.attacker.playerId = gsData.GetString("attackerId");
        _lastMatchSummary.attacker.remainingLifePercentage =
            (float) Convert.ToDouble(gsData.GetString("attackerRemainingLifePercentage"));
        _lastMatchSummary.attacker.totalPower = Convert.ToInt32(gsData.GetString("attackerTotalPower"));
        _lastMatchSummary.attacker.playerPower = gsData.GetInt("attackerPlayerPower") ?? 0;
        _lastMatchSummary.attacker.combatPowerMean = gsData.GetInt("attackerCombatPowerMean") ?? 0;

        _lastMatchSummary.defender.cityLevel = Convert.ToInt32(gsData.GetString("defenderCityLevel"));

        _lastMatchSummary.defender.fame = Convert.ToInt32(gsData.GetString("defenderFame"));
        _lastMatchSummary.defender.metalevel = Convert.ToInt32(gsData.GetString("defenderMetalevel"));
        _lastMatchSummary.defender.name = gsData.GetString("defenderName");
        _lastMatchSummary.defender.playerId = gsData.GetString("defenderId");
        _lastMatchSummary.defender.remainingLifePercentage =
            (float) Convert.ToDouble(gsData.GetString("defenderRemainingLifePercentage"));
        _lastMatchSummary.defender.totalPower = Convert.ToInt32(gsData.GetString("defenderTotalPower"));
        _lastMatchSummary.defender.playerPower = gsData.GetInt("defenderPlayerPower") ?? 0;
        _lastMatchSummary.defender.combatPowerMean = gsData.GetInt("defenderCombatPowerMean") ?? 0;

        _lastMatchSummary.eventId = gsData.GetString("eventId");
        // matchDate is milliseconds since the Unix epoch in UTC. A value of 1500 gives 1970-01-01
        // 00:00:01.5 UTC, and a missing value gives the epoch itself.
        _lastMatchSummary.matchDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        _lastMatchSummary.matchDate = _lastMatchSummary.matchDate.AddMilliseconds(gsData.GetNumber("matchDate") ?? 0);

        // The date already has DateTimeKind.Utc, so this call leaves it unchanged.
        _lastMatchSummary.matchDate = _lastMatchSummary.matchDate.ToUniversalTime();

        _lastMatchSummary.revengeTaken = gsData.GetString("revengeTaken");

        // Enum.Parse is case-sensitive and throws on a name that is not a MatchDifficulties
        // member. A missing or empty value falls back to NORMAL.
        if (gsData.ContainsKey("matchDifficulty") && !string.IsNullOrEmpty(gsData.GetString("matchDifficulty")))
            _lastMatchSummary.difficulty =
                (MatchDifficulties) Enum.Parse(typeof(MatchDifficulties), gsData.GetString("matchDifficulty"));
        else
            _lastMatchSummary.difficulty = MatchDifficulties.NORMAL;

        // Any non-zero value, including negatives, counts as claimed.
        int claimedValue = gsData.GetInt("rewardClaimed") ?? 0;

        _lastMatchSummary.rewardClaimed = claimedValue != 0;

        _lastMatchSummary.uploadId = gsData.GetString("uploadId");
        _lastMatchSummary.winnerId = gsData.GetString("winnerId");
        _lastMatchSummary.attacker.gameDataUploadId = gsData.GetString("attackerGameDataUploadId");
        _lastMatchSummary.defender.gameDataUploadId = gsData.GetString("defenderGameDataUploadId");
        _lastMatchSummary.gameVersion = gsData.GetString("gameVersion");
        _lastMatchSummary.compatibilityVersion = gsData.GetInt("compatibilityVersion") ?? 0;
        _lastMatchSummary.attackerFameDiff = gsData.GetInt("attackerFameDiff") ?? 0;

        return _lastMatchSummary;
    }

    /// <summary>
    /// Compares against the id of the user in the local save game, so the answer depends on who is
    /// logged in.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IAmTheWinner()
    {
        return winnerId == GameFSM.userSaveGame.GetUserInfo().GetUserId();
    }

    /// <summary>
    /// Besides null and empty, the literal text "null" is treated as not avenged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsAvenged()
    {
        return !string.IsNullOrEmpty(revengeTaken) && revengeTaken != "null";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IAmTheAvenger()
    {
        return IsAvenged() && revengeTaken == GameFSM.userSaveGame.GetUserInfo().GetUserId();
    }

    /// <summary>
    /// Records who took the revenge and whether they won. IsAvenged and IAmTheAvenger read the id
    /// stored here.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetAsAvenged(string _attackerId, bool _attackerWon)
    {
        revengeTaken = _attackerId;
        revengeSuccesful = _attackerWon;
    }

    /// <summary>
    /// When winnerId matches neither player, the defender is returned. GetLoser then returns the
    /// attacker.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public MatchResultSummary.UserDetails GetWinner()
    {
        if (attacker.playerId == winnerId)
            return attacker;
        return defender;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public MatchResultSummary.UserDetails GetLoser()
    {
        if (attacker.playerId == winnerId)
            return defender;
        return attacker;
    }

    /// <summary>
    /// Ids containing the server-event suffix go through the multiplayer events controller, and all
    /// others are loaded by name as T. The as cast yields null if the result is not a T.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public T LoadBaseMatch<T>() where T : MultiplayerEvent
    {
        BaseMatch _event = null;

        if (eventId.Contains(MultiplayerEvent.NAME_SUFFIX_FOR_SERVER_EVENTS))
        {
            _event = BaseMatch.GetBaseMatchFromMultiplayerEventsController(eventId);
        }
        else
        {
            _event = MultiplayerEvent.LoadEvent<T>(eventId);
        }

        return _event as T;
    }

    /// <summary>
    /// An exact match on the number is required, so any difference counts as incompatible.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsCompatibleWithCurrentVersion()
    {
        return compatibilityVersion == GameFSM.Instance.compatibilityVersion;
    }
}
