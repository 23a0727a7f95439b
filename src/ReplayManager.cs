/*
 * Records a match as player actions keyed by combat tick, then feeds those actions back into the
 * combat so the match can be played again and checked. While recording, handlers on the combat
 * manager, its skills manager and the static FighterOrder.OrderReceived event turn player input
 * into ReplayAction entries under a tick. Every ticksToSaveVerificationInfo ticks, a snapshot of
 * each fighter's grid position and floored life is also stored. While playing, IncrementTickCount
 * advances the shared tickCount, compares the scene with any snapshot at that tick, and applies
 * the actions stored under the following tick. Recording and playback share tickCount and
 * replayMatchInfo, and StartRecording does nothing while a replay is playing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Settworks.Hexagons;
using UnityEngine;

public partial class ReplayManager : MonoBehaviour
{
    /// <summary>
    /// Kind of a recorded action, which ReplayAction dispatches on during playback; NONE has no
    /// effect when replayed.
    /// </summary>
    public enum ActionTypes { NONE, SKILL, ORDER, AUTO_ON, AUTO_OFF, SURRENDER }

    /// <summary>
    /// Mirrors the combat's auto mode. While true, OnSkillAppliedHandler records nothing, so only
    /// the AUTO_ON/AUTO_OFF action is kept for that stretch.
    /// </summary>
    public bool auto;
    public bool debug;
    public bool debugSaveReplay;
    /// <summary>
    /// Set by StartRecording and cleared by StopRecording; IncrementTickCount counts ticks only
    /// while this or IsPlaying is set.
    /// </summary>
    public bool isRecording;
    /// <summary>
    /// Reset by StartReplay and set by a failed verification; StopReplay uses it to choose between
    /// the failed and the completed tracking event.
    /// </summary>
    public bool replayInvalidDetected;
    public ReplayMatchInfo replayMatchInfo;
    public int tickCount;
    /// <summary>
    /// Interval between periodic verification marks while recording, used as a modulus, so it must
    /// be nonzero then. With 30, marks are taken at ticks 30, 60, 90 and so on.
    /// </summary>
    public int ticksToSaveVerificationInfo;

    /// <summary>
    /// Key under which a fighter is stored in every dictionary here: its data id when it has data,
    /// otherwise its GameObject name. SearchFighter resolves keys of both kinds back to fighters.
    /// </summary>
    private static string GetFighterId(AbstractFighter _fighter) { return _fighter.HasData() ? _fighter.Data.id : _fighter.name; }

    /// <summary>
    /// Replay payload handed to MatchResult.SetReplayInfo: recorded actions by tick, plus fighter
    /// snapshots by tick for checking playback.
    /// </summary>
    public class ReplayMatchInfo
    {
        public partial class ReplayAction
        {
            public ActionTypes actionType;
            /// <summary>
            /// String-encoded arguments: SKILL uses skillID, executerID, targetID and
            /// positionX/Y/Z; ORDER uses executerID and targetID.
            /// </summary>
            public Dictionary<string, string> parameters = new Dictionary<string, string>();
            /// <summary>
            /// World position and Euler rotation of every fighter at the moment a skill was
            /// recorded, keyed by fighter id. Only SKILL actions fill these, through
            /// GenerateSyncDataForAction.
            /// </summary>
            public Dictionary<string, Vector3> attackerPositions = new Dictionary<string, Vector3>();
            public Dictionary<string, Vector3> attackerRotations = new Dictionary<string, Vector3>();
            public Dictionary<string, Vector3> defenderPositions = new Dictionary<string, Vector3>();
            public Dictionary<string, Vector3> defenderRotations = new Dictionary<string, Vector3>();

            /// <summary>
            /// Rotations are not checked because GenerateSyncDataForAction fills them together with
            /// positions.
            /// </summary>
            public bool HasSyncData() { return attackerPositions.Count > 0 || defenderPositions.Count > 0; }
        }

        public partial class ReplayVerificationInfo
        {
            /// <summary>
            /// Per-side snapshot of grid-point positions and of life floored to int, so life values
            /// 12.7 and 12.2 both record and compare as 12.
            /// </summary>
            public Dictionary<string, Vector2> attackersFinalPosition = new Dictionary<string, Vector2>();
            public Dictionary<string, Vector2> defendersFinalPosition = new Dictionary<string, Vector2>();
            public Dictionary<string, int> attackersFinalLife = new Dictionary<string, int>();
            public Dictionary<string, int> defendersFinalLife = new Dictionary<string, int>();

            /// <summary>
            /// Uses Dictionary.Add, so it throws if two fighters on one side share an id or the
            /// same fighter is recorded twice into one snapshot.
            /// </summary>
            public void RecordFighter(AbstractFighter _fighter, bool _attacker)
            {
                var fighterId = GetFighterId(_fighter);
                var fighterPositions = !_attacker ? defendersFinalPosition : attackersFinalPosition;
                var fighterLives     = !_attacker ? defendersFinalLife : attackersFinalLife;
                fighterPositions.Add(fighterId, _fighter.GetPoint().Position());
                fighterLives.Add(fighterId, Mathf.FloorToInt(_fighter.MyLifeModule.currentLife));
            }

            /// <summary>
            /// A fighter with no entry on the given side fails. Otherwise it passes only when both
            /// its current grid position and floored life equal the recorded ones.
            /// </summary>
            public bool CheckFighterVerification(AbstractFighter _fighter, bool _attacker, int _tick)
            {
                var fighterId      = GetFighterId(_fighter);
                var fighterPosition = !_attacker ? defendersFinalPosition : attackersFinalPosition;
                var fighterLives     = !_attacker ? defendersFinalLife : attackersFinalLife;
                if (!fighterPosition.ContainsKey(fighterId)) return false;

                Vector2 originalPosition = fighterPosition[fighterId];
                var     newPoint              = _fighter.GetPoint();
                var     positionsAreTheSame   = newPoint.Position() == originalPosition;
                var     originalLife          = fighterLives[fighterId];
                var     newLife               = Mathf.FloorToInt(_fighter.MyLifeModule.currentLife);
                bool    lifesAreTheSame       = newLife == originalLife;

                return positionsAreTheSame && lifesAreTheSame;
            }
        }


        /// <summary>
        /// Tick to actions, in the order they were recorded; playback applies them in that same
        /// order.
        /// </summary>
        public Dictionary<int, List<ReplayAction>>  replayActionsDictionary = new Dictionary<int, List<ReplayAction>>();
        /// <summary>
        /// At most one snapshot per tick; see RegisterNewVerificationMark.
        /// </summary>
        public Dictionary<int, ReplayVerificationInfo> replayVerificationsMarks = new Dictionary<int, ReplayVerificationInfo>();

        /// <summary>
        /// Creates the list the first time a tick is used, then appends.
        /// </summary>
        public void AddNewAction(int tick, ReplayAction _replayAction, CombatManager _combatManager)
        {
            if (!replayActionsDictionary.ContainsKey(tick)) { replayActionsDictionary.Add((tick), new List<ReplayAction>()); }
            replayActionsDictionary[tick].Add(_replayAction);
        }

        /// <summary>
        /// If a snapshot already exists for the tick, the call does nothing, so the first snapshot
        /// taken for a tick is kept.
        /// </summary>
        public void RegisterNewVerificationMark(int tick, CombatManager _combatManager)
        {
            ReplayVerificationInfo tmpVerificationInfo;
            if (!replayVerificationsMarks.ContainsKey(tick))
            {
                tmpVerificationInfo = GenerateReplayVerificationInfo(_combatManager);
                replayVerificationsMarks.Add(tick, tmpVerificationInfo);
            }
        }

        /// <summary>
        /// True only when at least one action was recorded; snapshots alone do not count.
        /// </summary>
        public bool ThereIsReplay() { return replayActionsDictionary != null && replayActionsDictionary.Count > 0; }

        /// <summary>
        /// Indexes the marks directly, so it throws KeyNotFoundException when no mark exists at
        /// _tick; the private IsReplayValid checks first. Every current fighter is checked and
        /// &amp;= lets all checks run, but one mismatch makes the result false. Fighters that were
        /// recorded but are absent now are never examined.
        /// </summary>
        public bool IsReplayValid(CombatManager _combatManager, int _tick)
        {
            ReplayVerificationInfo originalVerificationInfo = replayVerificationsMarks[_tick];

            var playerIsAttacker = _combatManager.PlayerIsAttacker();

            // Both lists come from CombatManager.Instance instead of _combatManager, and the sides
            // are chosen with true/false directly, as GenerateReplayVerificationInfo fills them,
            // so ids match under the same side choice.
            var attackers = CombatManager.Instance.GetFighters(true);
            var defenders = CombatManager.Instance.GetFighters(false);

            bool isReplayValid = true;
            foreach (AbstractFighter attacker in attackers) { isReplayValid &= originalVerificationInfo.CheckFighterVerification(attacker, true, _tick); }
            foreach (AbstractFighter defender in defenders) { isReplayValid &= originalVerificationInfo.CheckFighterVerification(defender, false, _tick); }

            return isReplayValid;
        }

        /// <summary>
        /// Snapshots every fighter on both sides as they are at the moment of the call.
        /// </summary>
        public ReplayVerificationInfo GenerateReplayVerificationInfo(CombatManager _combatManager)
        {
            var replayVerificationInfo = new ReplayVerificationInfo();

            var attackers = _combatManager.GetFighters(true);
            var defenders = _combatManager.GetFighters(false);

            foreach (AbstractFighter attacker in attackers) { replayVerificationInfo.RecordFighter(attacker, true); }
            foreach (AbstractFighter defender in defenders) { replayVerificationInfo.RecordFighter(defender, false); }

            return replayVerificationInfo;
        }
    }

    public event Action OnReplayFinished;
    public event Action OnReplayVerificationFailed;

    /// <summary>
    /// Set by StartReplay and cleared by StopReplay.
    /// </summary>
    public bool IsPlaying { get; private set; }

    private void Awake()
    {
        // Outside the developer menu and debug builds, both debug flags are forced off.
        // StopRecording then never reaches SaveReplayForDebug, which also requires the editor.
        if (!(DeveloperMenu.DeveloperMenuEnabled || Debug.isDebugBuild))
        {
            debug = false;
            debugSaveReplay = false;
        }
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Must be called once per combat tick. During playback it advances the tick, verifies against
    /// any mark at the new tick, then applies the actions stored for the next tick. After
    /// StartReplay, the first call sets tickCount to 1, checks mark 1 and applies tick 2, so
    /// actions stored under N run while tickCount is N-1. That matches recording, where most input
    /// is stored under tickCount+1.
    /// </summary>
    public void IncrementTickCount(string _context = null)
    {
        if (IsPlaying)
        {
            tickCount++;
            IsReplayValid(tickCount);
            int tickToCapture = tickCount + 1;
            if (DoesThisFrameHasAction(tickToCapture)) { ReplayActions(tickToCapture); }
        }
        else if (isRecording)
        {
            tickCount++;
            // Snapshots go through CombatManager.Instance rather than a stored manager.
            if (tickCount % ticksToSaveVerificationInfo == 0) replayMatchInfo.RegisterNewVerificationMark(tickCount, CombatManager.Instance);
        }
    }

    /// <summary>
    /// Subscribes the recording handlers, resets the tick and starts an empty ReplayMatchInfo. Soft
    /// orders that already exist are fed through the order handler with interrupted false, so with
    /// tickCount 0 they are stored under tick 1.
    /// </summary>
    public void StartRecording(CombatManager combatManager)
    {
        if (IsPlaying) { return; }

        isRecording = true;
        tickCount   = 0;

        combatManager.OnAutoModeModified += OnAutoModeModifiedHandler;
        combatManager.OnExit             += OnExitHandler;
        combatManager.SkillsManager.OnSkillApplied += OnSkillAppliedHandler;
        FighterOrder.OrderReceived                 += FighterOrderOnFighterOrderReceived;

        replayMatchInfo = new ReplayMatchInfo();

        var allOrders = combatManager.SoftOrderSystem.GetAllOrders();
        foreach (KeyValuePair<AbstractFighter, SoftOrderSystem.OrderData> d in allOrders) { FighterOrderOnFighterOrderReceived(d.Value.Fighter, d.Value.Enemy, false); }
    }

    /// <summary>
    /// Unsubscribes through CombatManager.Instance, so that must be the manager given to
    /// StartRecording. A last snapshot is taken at tickCount+1, the tick StopReplay checks, before
    /// the info is attached to the result.
    /// </summary>
    public void StopRecording(MatchResult _result)
    {
        if (!isRecording) { return; }

        isRecording = false;
        CombatManager.Instance.OnAutoModeModified -= OnAutoModeModifiedHandler;
        CombatManager.Instance.OnExit             -= OnExitHandler;
        CombatManager.Instance.SkillsManager.OnSkillApplied -= OnSkillAppliedHandler;
        FighterOrder.OrderReceived -= FighterOrderOnFighterOrderReceived;
        replayMatchInfo.RegisterNewVerificationMark(tickCount+1, CombatManager.Instance);
        _result.SetReplayInfo(replayMatchInfo);

        if (debugSaveReplay && Application.isEditor) { SaveReplayForDebug(_result); }
    }

    /// <summary>
    /// Tick 1 actions are applied here because the first IncrementTickCount call already moves on
    /// to tick 2.
    /// </summary>
    public void StartReplay(ReplayMatchInfo _replayMatchInfo)
    {
        if (IsPlaying) { return; }

        replayMatchInfo       = _replayMatchInfo;
        IsPlaying             = true;
        tickCount             = 0;
        replayInvalidDetected = false;

        int tickToCapture = tickCount + 1;
        if (DoesThisFrameHasAction(tickToCapture)) { ReplayActions(tickToCapture); }
    }

    /// <summary>
    /// IsPlaying is cleared first, so a failed final check that calls StopReplay again returns at
    /// once and OnReplayFinished fires a single time. The final check uses tickCount+1, matching
    /// the snapshot StopRecording takes.
    /// </summary>
    public void StopReplay()
    {
        if (!IsPlaying) { return; }

        IsPlaying = false;

        IsReplayValid(tickCount + 1);
        if (replayInvalidDetected) { EventTracker.Instance.ReplayFailedEvent(CombatManager.Instance.ReplayMatchResult, CombatManager.Instance.GetCombatLengthInSeconds(), CombatManager.Instance.Stats.autoModeUsed, CombatManager.Instance.Stats.speedModeUsed); }
        else { EventTracker.Instance.ReplayCompletedEvent(CombatManager.Instance.ReplayMatchResult, CombatManager.Instance.GetCombatLengthInSeconds()); }

        if (OnReplayFinished != null) { OnReplayFinished(); }
    }

    private bool DoesThisFrameHasAction(int _tick) { return replayMatchInfo.replayActionsDictionary.ContainsKey(_tick); }
    private bool DoesThisFrameHasAVerificationMark(int _tick) { return replayMatchInfo.replayVerificationsMarks.ContainsKey(_tick); }

    private void ReplayActions(int _tick)
    {
        if (replayMatchInfo.replayActionsDictionary.TryGetValue(_tick, out List<ReplayMatchInfo.ReplayAction> replayActions))
        {
            foreach (ReplayMatchInfo.ReplayAction replayAction in replayActions) { ReplayAction(_tick, replayAction); }
        }
        else { return; }
    }

    /// <summary>
    /// SKILL, ORDER, AUTO_ON, AUTO_OFF and SURRENDER each map to a replay method; other values do
    /// nothing.
    /// </summary>
    private void ReplayAction(int _tick, ReplayMatchInfo.ReplayAction replayAction)
    {
        var actionType = replayAction.actionType;
        switch (actionType)
        {
            case ActionTypes.SKILL:
                ReplaySkillAction(replayAction);
                return;
            case ActionTypes.AUTO_OFF:
                ReplayAutoAction(false);
                break;
            case ActionTypes.AUTO_ON:
                ReplayAutoAction(true);
                break;
            case ActionTypes.ORDER:
                ReplayOrder(replayAction);
                break;
            case ActionTypes.NONE:
                ReplayNoneAction();
                return;
            case ActionTypes.SURRENDER:
                ReplaySurrenderAction();
                break;
        }
    }

    /// <summary>
    /// Only ticks that have a mark are checked. On a mismatch it sets replayInvalidDetected, raises
    /// OnReplayVerificationFailed and stops the replay.
    /// </summary>
    private void IsReplayValid(int _tick)
    {
        if (DoesThisFrameHasAVerificationMark(_tick))
        {
            var originalVerificationInfo = replayMatchInfo;
            var isReplayValid            = originalVerificationInfo.IsReplayValid(CombatManager.Instance, _tick);
            if (!isReplayValid)
            {
                replayInvalidDetected = true;
                if (OnReplayVerificationFailed != null) { OnReplayVerificationFailed(); }

                StopReplay();
            }
        }
    }

    /// <summary>
    /// Reads the keys written by OnSkillAppliedHandler; a missing key throws KeyNotFoundException.
    /// A coordinate that fails to parse stays 0. ToString and float.TryParse both use the current
    /// culture.
    /// </summary>
    private void ReplaySkillAction(ReplayMatchInfo.ReplayAction _replayAction)
    {
        string skillId    = _replayAction.parameters["skillID"];
        string executerId = _replayAction.parameters["executerID"];
        string targetId   = _replayAction.parameters["targetID"];
        float  positionX  = 0;
        float  positionY  = 0;
        float  positionZ  = 0;
        float.TryParse(_replayAction.parameters["positionX"], out positionX);
        float.TryParse(_replayAction.parameters["positionY"], out positionY);
        float.TryParse(_replayAction.parameters["positionZ"], out positionZ);
        var targetPosition  = new Vector3(positionX, positionY, positionZ);
        var skillToExecute  = (ActiveSkillSO)FighterManager.Instance.LoadSkill(skillId, false);
        var executerFighter = SearchFighter(executerId);
        var targetFighter   = SearchFighter(targetId);

        // Fighters are moved to their recorded transforms before the skill is applied, so it
        // starts from the positions it had when it was recorded.
        if (_replayAction.HasSyncData()) { ApplySyncDataToFighters(CombatManager.Instance, _replayAction); }

        CombatManager.Instance.SkillsManager.ApplyActiveSkill(skillToExecute, executerFighter, targetFighter, targetPosition, false);
    }

    private void ReplaySurrenderAction() { CombatManager.Instance.Surrender(); }

    private void ReplayAutoAction(bool _auto)
    {
        auto = _auto;
        CombatManager.Instance.ToggleAutoMode(auto);
    }

    private void ReplayNoneAction() { }

    /// <summary>
    /// The order uses the turn manager's current step count and the target's grid point at replay
    /// time, not at recording time.
    /// </summary>
    private void ReplayOrder(ReplayMatchInfo.ReplayAction _replayAction)
    {
        string executerId = _replayAction.parameters["executerID"];
        string targetId   = _replayAction.parameters["targetID"];

        AbstractFighter executerFighter = SearchFighter(executerId);
        AbstractFighter targetFighter   = SearchFighter(targetId);

        int currentStepCount = CombatManager.Instance.TurnsManager.StepCount;
        CombatManager.Instance.SoftOrderSystem.RegisterOrder(OrderTargetType.Enemy, executerFighter, targetFighter.GetPoint(), currentStepCount, false);
    }

    /// <summary>
    /// Stored under the next tick. Updating auto here makes later player skills go unrecorded while
    /// auto mode is on.
    /// </summary>
    private void OnAutoModeModifiedHandler(bool _auto)
    {
        ReplayMatchInfo.ReplayAction replayAction = new ReplayMatchInfo.ReplayAction();
        replayAction.actionType = !_auto ? ActionTypes.AUTO_OFF : ActionTypes.AUTO_ON;

        replayMatchInfo.AddNewAction((tickCount + 1), replayAction, CombatManager.Instance);

        auto = _auto;
    }

    private void OnExitHandler(CombatManager.EXIT_REASON _exitReason)
    {
        // Only a surrender during battle becomes a replay action; other exit reasons record
        // nothing.
        if (_exitReason == CombatManager.EXIT_REASON.SURRENDER_DURING_BATTLE) { Surrender(); }
    }

    /// <summary>
    /// Public so surrender can be recorded directly; stored under tickCount+1 and needs an existing
    /// replayMatchInfo.
    /// </summary>
    public void Surrender()
    {
        ReplayMatchInfo.ReplayAction replayAction = new ReplayMatchInfo.ReplayAction();
        replayAction.actionType = ActionTypes.SURRENDER;

        replayMatchInfo.AddNewAction((tickCount + 1), replayAction, CombatManager.Instance);
    }

    private void OnSkillAppliedHandler(SkillScriptableObject _skill, ActionController _action, bool _isDuplicated, bool _interrupted, bool _inmediate)
    {
        // Only player skills cast outside auto mode are recorded.
        if (!_action.Executer.IsPlayer) { return; }
        if (auto) { return; }

        ReplayMatchInfo.ReplayAction replayAction = new ReplayMatchInfo.ReplayAction();
        replayAction.actionType = ActionTypes.SKILL;
        replayAction.parameters.Add("skillID", _skill.ID());
        replayAction.parameters.Add("executerID", GetFighterId(_action.Executer));
        replayAction.parameters.Add("targetID", GetFighterId(_action.Target));
        replayAction.parameters.Add("positionX", _action.TargetPosition.x.ToString());
        replayAction.parameters.Add("positionY", _action.TargetPosition.y.ToString());
        replayAction.parameters.Add("positionZ", _action.TargetPosition.z.ToString());
        GenerateSyncDataForAction(CombatManager.Instance, replayAction);

        // Interrupted skills take precedence over immediate ones. With tickCount 40, an
        // interrupted skill is stored at 39, an immediate one at 41, and any other at 40.
        int turnSkillWasExecuted = tickCount;
        if (_interrupted) turnSkillWasExecuted--;
        else if (_inmediate) turnSkillWasExecuted++;

        replayMatchInfo.AddNewAction(turnSkillWasExecuted, replayAction, CombatManager.Instance);
    }

    private void FighterOrderOnFighterOrderReceived(AbstractFighter fighter, AbstractFighter enemy, bool interrupted)
    {
        if (!fighter.IsPlayer) { return; }

        ReplayMatchInfo.ReplayAction replayAction = new ReplayMatchInfo.ReplayAction();
        replayAction.actionType = ActionTypes.ORDER;
        replayAction.parameters.Add("executerID", GetFighterId(fighter));
        replayAction.parameters.Add("targetID", GetFighterId(enemy));

        // With tickCount 40, an interrupted order is stored at 39 and any other at 41.
        int turnOrderWasExecuted = tickCount;
        if (interrupted) { turnOrderWasExecuted--; }
        else { turnOrderWasExecuted++; }

        replayMatchInfo.AddNewAction(turnOrderWasExecuted, replayAction, CombatManager.Instance);
    }

    /// <summary>
    /// Captures world transforms, not grid points, for every fighter. Dictionary.Add throws if two
    /// fighters on one side share an id.
    /// </summary>
    private void GenerateSyncDataForAction(CombatManager _combatManager, ReplayMatchInfo.ReplayAction _action)
    {
        var attackers = _combatManager.GetFighters(true);
        var defenders = _combatManager.GetFighters(false);

        foreach (var attacker in attackers)
        {
            var attackerId = GetFighterId(attacker);
            _action.attackerPositions.Add(attackerId, attacker.transform.position);
            _action.attackerRotations.Add(attackerId, attacker.transform.rotation.eulerAngles);
        }

        foreach (var defender in defenders)
        {
            var defenderId = GetFighterId(defender);
            _action.defenderPositions.Add(defenderId, defender.transform.position);
            _action.defenderRotations.Add(defenderId, defender.transform.rotation.eulerAngles);
        }
    }

    private void ApplySyncDataToFighters(CombatManager _combatManager, ReplayMatchInfo.ReplayAction _action)
    {
        var playerIsAttacker = _combatManager.PlayerIsAttacker();

        var attackers = _combatManager.GetFighters(true);
        SyncFighters(attackers, _action.attackerPositions, _action.attackerRotations);

        var defenders = _combatManager.GetFighters(false);
        SyncFighters(defenders, _action.defenderPositions, _action.defenderRotations);
    }

    /// <summary>
    /// Fighters with no recorded position are left where they are. The rotation is looked up with
    /// the same key, relying on both being recorded together.
    /// </summary>
    private void SyncFighters(AbstractFighter[] _fighters, Dictionary<string, Vector3> _positions, Dictionary<string, Vector3> _rotations)
    {
        foreach (var fighter in _fighters)
        {
            var fighterId  = GetFighterId(fighter);
            var hasTheData = _positions.ContainsKey(fighterId);
            if (hasTheData)
            {
                fighter.transform.position = _positions[fighterId];
                fighter.transform.rotation = Quaternion.Euler(_rotations[fighterId]);
            }
        }
    }

    public int GetCurrentTick() { return tickCount; }

    /// <summary>
    /// Tries the combat manager's id lookup first, then matches GameObject names, covering both
    /// kinds of key from GetFighterId. Returns null when neither finds the id.
    /// </summary>
    private AbstractFighter SearchFighter(string _id)
    {
        AbstractFighter fighter = CombatManager.Instance.GetFighter(_id);

        if (fighter == null)
        {
            foreach (var combatFighter in CombatManager.Instance.GetFighters())
            {
                if (combatFighter.name.Equals(_id))
                {
                    fighter = combatFighter;
                    break;
                }
            }
        }

        return fighter;
    }

    /// <summary>
    /// Falls back to the default file name when _fileName is null or empty, and places the file
    /// directly under Application.dataPath.
    /// </summary>
    public static string GetPathForDebugReplayFile(string _fileName = null)
    {
        string fileName = !string.IsNullOrEmpty(_fileName) ? _fileName : "Debug Replay File.json";
        return Application.dataPath + "/" + fileName;
    }

    /// <summary>
    /// Opens the writer with append false, so an existing file at the path is overwritten.
    /// </summary>
    public void SaveReplayForDebug(MatchResult _result, string _fileName = null)
    {
        string dataPath = GetPathForDebugReplayFile(_fileName);
        using (StreamWriter writer = new StreamWriter(dataPath, false))
        {
            string replayJson = GFFSerializator<MatchResult>.Serialize(_result, null);
            writer.WriteLine(replayJson);
        }
    }
}
