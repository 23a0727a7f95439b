/*
 * Drives two skill AI evaluators, one for the attacking side and one for the defending side, and
 * decides when each may run a skill evaluation. Turn-step events from TurnsManager and fighter
 * events (pre-attack, kill, movement start and end) pick the evaluator for the side concerned and
 * pass it to RunSkillsEvaluation. That method gates each call by a per-faction countdown for the
 * trigger and by one countdown shared between successful evaluations. Each side also has a Timer
 * that drops once per turn-step start; when it expires, a Timer-triggered evaluation runs and, on
 * success, the timer is rerolled over a range scaled by the fighters' remaining life. Initialize
 * must run before turn events arrive, and StopAllAndReset removes the fighter subscriptions it
 * made.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public partial class SkillsAIDirector : MonoBehaviour
{
    public SkillsAIEvaluator attackerEvaluator;
    public SkillsAIEvaluator defenderEvaluator;
    public Timer attackerTimer = new Timer();
    public Timer defenderTimer = new Timer();
    /// <summary>
    /// Base range for a trigger's countdown before scaling. With multiplier 0.75 the defaults 1 and
    /// 3 floor to 0 and 2; at 0.25 both floor to 0.
    /// </summary>
    public int minTicksForTriggers = 1;
    public int maxTicksForTriggers = 3;
    /// <summary>
    /// Value the shared counter is set to after a successful evaluation. The counter is decremented
    /// before it is checked, so the default of 1 leaves no gap: 1 becomes 0 on the next call, which
    /// may evaluate. With 3, the counter goes 2, 1, 0, and only the third call after a success can
    /// evaluate again.
    /// </summary>
    public int ticksBetweenEvaluations = 1;
    /// <summary>
    /// Shared by both evaluators and every trigger, so a success on either side delays all other
    /// non-forced evaluations.
    /// </summary>
    private int ticksBetweenEvaluationsCounter;
    private bool playerIsAttacker;
    /// <summary>
    /// Remaining ticks per trigger for the player's faction. A missing key means the trigger has
    /// not been seeded yet; a value of zero or below means the trigger may evaluate.
    /// </summary>
    private readonly Dictionary<SkillAIEvaluationTrigger, int> triggersEvaluationTicksPlayer = new Dictionary<SkillAIEvaluationTrigger, int>();
    private readonly Dictionary<SkillAIEvaluationTrigger, int> triggersEvaluationTicksEnemy = new Dictionary<SkillAIEvaluationTrigger, int>();

    /// <summary>
    /// Scales the first timer roll so the opening evaluation comes sooner. With the defaults 4 and
    /// 10 the first range is 2 to 5.
    /// </summary>
    private static readonly float INITIAL_TIMER_MULTIPLIER = 0.5f;
    public static readonly string AI_DIRECTOR_SEED_ID = "SkillAIDirector";
    /// <summary>
    /// Keys handed to CombatRandom.Range. Each timer has its own key, while the coin flip and the
    /// trigger rolls share AI_DIRECTOR_SEED_ID.
    /// </summary>
    public static readonly string SEED_ID_ATTACKER_TIMER = "SkillsDirectorAttackerTimer";
    public static readonly string SEED_ID_DEFENDER_TIMER = "SkillsDirectorDefenderTimer";

    [System.Serializable]
    public partial class Timer
    {
    public int timerLengthMin = 4;
    public int timerLengthMax = 10;
    private string seedId;

        /// <summary>
        /// Turn-step starts left before this side's Timer evaluation. It can go negative while
        /// evaluations keep failing, because nothing resets it until one succeeds.
        /// </summary>
        public int Counter {
            get;
            private set;
        }

        public void Initialize(string _seedId)
        {
            seedId = _seedId;
            Reset(INITIAL_TIMER_MULTIPLIER);
        }

        /// <summary>
        /// Bounds are floored after scaling. For example, multiplier 0.75 with the defaults 4 and
        /// 10 gives 3 and 7. The seedId set in Initialize must be in place before this runs.
        /// </summary>
        public void Reset(float _multiplier)
        {
            int minSeedValue = Mathf.FloorToInt(_multiplier * timerLengthMin);
            int maxSeedValue = Mathf.FloorToInt(_multiplier * timerLengthMax);
            Counter = CombatRandom.Range(seedId, minSeedValue, maxSeedValue, "Reset"); //Force fixed value for self managed randomness
        }

        public void Force(int _newCounterValue)
        {
            Counter = _newCounterValue;
        }

        public void DecreaseCounter(int _delta)
        {
            Counter -= _delta;
        }

        /// <summary>
        /// True once the counter is at zero or below. The counter is not changed here, so an
        /// expired timer reports true on every call until Reset or Force.
        /// </summary>
        public bool Evaluate()
        {
            bool toReturn = Counter <= 0f;
            return toReturn;
        }
    }

    /// <summary>
    /// Sets everything up so the AI can start evaluating play
    /// </summary>
    public void Initialize(BaseMatch _baseMatch, CombatManager _combatManager, float _skillsAIDifficultyForAttacker, float _skillsAIDifficultyForDefender, bool _playerIsAttacker)
    {
        // Fixes for the whole match which evaluator is flagged as the player's: the attacker one
        // when the player attacks, otherwise the defender one.
        playerIsAttacker = _playerIsAttacker;

        if (playerIsAttacker)
        {
            attackerEvaluator.Initialize(_skillsAIDifficultyForAttacker, true);
            defenderEvaluator.Initialize(_skillsAIDifficultyForDefender, false);
        }
        else
        {
            attackerEvaluator.Initialize(_skillsAIDifficultyForAttacker, false);
            defenderEvaluator.Initialize(_skillsAIDifficultyForDefender, true);
        }

        attackerTimer.Initialize(SEED_ID_ATTACKER_TIMER);
        defenderTimer.Initialize(SEED_ID_DEFENDER_TIMER);

        // The fighters returned for playerIsAttacker get the Ally_ handlers and the others get the
        // Enemy_ handlers. StopAllAndReset removes the same handlers, so both lists must stay in
        // step.
        var fighters = _combatManager.GetFighters(playerIsAttacker);

        //subscribe to fighters events
        foreach (AbstractFighter ally in fighters)
        {
            ally.OnPreAttack += Ally_OnPreAttack;
            ally.MyLifeModule.OnKill += Ally_MyLifeModule_OnKill;
            ally.OnMovementEnded += Ally_MovementEnded;
            ally.MovementStarted += Ally_MovementStarted;
        }

        fighters = _combatManager.GetFighters(!playerIsAttacker);

        foreach (AbstractFighter enemy in fighters)
        {
            enemy.OnPreAttack += Enemy_OnPreAttack;
            enemy.MyLifeModule.OnKill += Enemy_MyLifeModule_OnKill;
            enemy.OnMovementEnded += Enemy_MovementEnded;
            enemy.MovementStarted += Enemy_MovementStarted;
        }

        // A zero counter lets the very first evaluation pass once it is decremented to -1.
        ticksBetweenEvaluationsCounter = 0;
    }

    private void OnEnable()
    {
        // These events are static, so the handlers are detached in OnDisable to keep the event
        // from holding a disabled director.
        TurnsManager.OnTurnStepStarts += TurnsManager_OnTurnStepStarts;
        TurnsManager.OnTurnStepEnds += TurnsManager_OnTurnStepEnds;
    }

    private void OnDisable()
    {
        TurnsManager.OnTurnStepStarts -= TurnsManager_OnTurnStepStarts;
        TurnsManager.OnTurnStepEnds -= TurnsManager_OnTurnStepEnds;
    }

    private void FixedUpdate()
    {
    }

    private void TurnsManager_OnTurnStepStarts(ITurnTarget _target)
    {
        if (!enabled)
            return;

        // Equivalent to _target.IsPlayer == playerIsAttacker, meaning the stepping side is the
        // attacking side; the other side's steps go to the defender evaluator.
        if ((_target.IsPlayer && playerIsAttacker) || (!_target.IsPlayer && !playerIsAttacker))
        {
            StartCoroutine(Delayed_TurnsManager_OnTurnStepStarts(attackerEvaluator));
            return;
        }

        StartCoroutine(Delayed_TurnsManager_OnTurnStepStarts(defenderEvaluator));
    }

    private IEnumerator Delayed_TurnsManager_OnTurnStepStarts(SkillsAIEvaluator _skillAIEvaluator)
    {
        // Waiting for the end of the frame lets the step's other listeners run first. Coroutines
        // still waiting here are dropped by StopAllCoroutines in StopAllAndReset.
        yield return new WaitForEndOfFrame();
        // Timers tick only on step starts, not on step ends. The timer pass runs before the
        // OnStepStart trigger, so a timer success sets the shared counter and can block that
        // trigger in the same step.
        TimerSkillsEvaluation();
        RunSkillsEvaluation(_skillAIEvaluator, SkillAIEvaluationTrigger.OnStepStart);
    }

    private void TurnsManager_OnTurnStepEnds(ITurnTarget _target)
    {
        if (!enabled)
            return;

        if ((_target.IsPlayer && playerIsAttacker) || (!_target.IsPlayer && !playerIsAttacker))
        {
            StartCoroutine(Delayed_TurnsManager_OnTurnStepEnds(attackerEvaluator));
            return;
        }

        StartCoroutine(Delayed_TurnsManager_OnTurnStepEnds(defenderEvaluator));
    }

    private IEnumerator Delayed_TurnsManager_OnTurnStepEnds(SkillsAIEvaluator _skillAIEvaluator)
    {
        yield return new WaitForEndOfFrame();
        RunSkillsEvaluation(_skillAIEvaluator, SkillAIEvaluationTrigger.OnStepEnd);
    }

    AbstractFighter.AttackResult Ally_OnPreAttack(AbstractFighter.AttackResult _attackResult)
    {
        //As the defenders counter is not done through actions we need to prepare this event
        if (_attackResult.attackType == AttackTypes.COUNTER)
        {
            // A counter attack is made by the side being attacked, so a counter from this side is
            // raised for the attacker evaluator, and any other attack for the defender evaluator.
            // Enemy_OnPreAttack mirrors this. The attack result is returned unchanged.
            RunSkillsEvaluation(attackerEvaluator, SkillAIEvaluationTrigger.OnEnemyPreAttack, _attackResult.target);
        }
        else
        {
            RunSkillsEvaluation(defenderEvaluator, SkillAIEvaluationTrigger.OnEnemyPreAttack, _attackResult.target);
        }

        return _attackResult;
    }

    AbstractFighter.AttackResult Enemy_OnPreAttack(AbstractFighter.AttackResult _attackResult)
    {
        //As the defenders counter is not done through actions we need to prepare this event
        if (_attackResult.attackType == AttackTypes.COUNTER)
        {
            RunSkillsEvaluation(defenderEvaluator, SkillAIEvaluationTrigger.OnEnemyPreAttack, _attackResult.target);
        }
        else
        {
            RunSkillsEvaluation(attackerEvaluator, SkillAIEvaluationTrigger.OnEnemyPreAttack, _attackResult.target);
        }

        return _attackResult;
    }

    void Ally_MyLifeModule_OnKill(GameObject _who)
    {
        if (attackerEvaluator.IsPlayer)
        {
            // A death among these fighters forces the evaluator marked as the player's, using the
            // player tick table. The enemy handler below does the same for the non-player
            // evaluator with the enemy table.
            ForceAllSkillEvaluations(attackerEvaluator, triggersEvaluationTicksPlayer, attackerTimer);
        }
        else
        {
            ForceAllSkillEvaluations(defenderEvaluator, triggersEvaluationTicksPlayer, defenderTimer);
        }
    }

    void Enemy_MyLifeModule_OnKill(GameObject _who)
    {
        if (attackerEvaluator.IsPlayer)
        {
            ForceAllSkillEvaluations(defenderEvaluator, triggersEvaluationTicksEnemy, defenderTimer);
        }
        else
        {
            ForceAllSkillEvaluations(attackerEvaluator, triggersEvaluationTicksEnemy, attackerTimer);
        }
    }

    void Ally_MovementEnded(bool _canAttackToEnemies, AbstractFighter _who)
    {
        // Both evaluators see every movement end, whichever side moved.
        RunSkillsEvaluation(attackerEvaluator, SkillAIEvaluationTrigger.OnMovementEnd, _who);
        RunSkillsEvaluation(defenderEvaluator, SkillAIEvaluationTrigger.OnMovementEnd, _who);
    }

    void Enemy_MovementEnded(bool _canAttackToEnemies, AbstractFighter _who)
    {
        RunSkillsEvaluation(attackerEvaluator, SkillAIEvaluationTrigger.OnMovementEnd, _who);
        RunSkillsEvaluation(defenderEvaluator, SkillAIEvaluationTrigger.OnMovementEnd, _who);
    }

    void Ally_MovementStarted(ActionController movementAction)
    {
        // The evaluator on the mover's side gets OnAllyMovementStarted and the other gets
        // OnEnemyMovementStarted. attackerEvaluator.IsPlayer stands in for playerIsAttacker here.
        if (attackerEvaluator.IsPlayer)
        {
            RunSkillsEvaluation(attackerEvaluator, SkillAIEvaluationTrigger.OnAllyMovementStarted, movementAction.Executer);
            RunSkillsEvaluation(defenderEvaluator, SkillAIEvaluationTrigger.OnEnemyMovementStarted, movementAction.Executer);
        }
        else
        {
            RunSkillsEvaluation(attackerEvaluator, SkillAIEvaluationTrigger.OnEnemyMovementStarted, movementAction.Executer);
            RunSkillsEvaluation(defenderEvaluator, SkillAIEvaluationTrigger.OnAllyMovementStarted, movementAction.Executer);
        }
    }

    void Enemy_MovementStarted(ActionController movementAction)
    {
        if (attackerEvaluator.IsPlayer)
        {
            RunSkillsEvaluation(attackerEvaluator, SkillAIEvaluationTrigger.OnEnemyMovementStarted, movementAction.Executer);
            RunSkillsEvaluation(defenderEvaluator, SkillAIEvaluationTrigger.OnAllyMovementStarted, movementAction.Executer);
        }
        else
        {
            RunSkillsEvaluation(attackerEvaluator, SkillAIEvaluationTrigger.OnAllyMovementStarted, movementAction.Executer);
            RunSkillsEvaluation(defenderEvaluator, SkillAIEvaluationTrigger.OnEnemyMovementStarted, movementAction.Executer);
        }
    }

    /// <summary>
    /// Stop Evaluation and reset all triggers
    /// </summary>
    public void StopAllAndReset()
    {
        attackerEvaluator.Stop();
        defenderEvaluator.Stop();
        // Timers and ticksBetweenEvaluationsCounter are left as they are here; Initialize resets
        // both.
        StopAllCoroutines();

        triggersEvaluationTicksEnemy.Clear();
        triggersEvaluationTicksPlayer.Clear();

        foreach (AbstractFighter ally in CombatManager.Instance.GetFighters(playerIsAttacker, null, true))
        {
            ally.OnPreAttack -= Ally_OnPreAttack;
            ally.MyLifeModule.OnKill -= Ally_MyLifeModule_OnKill;
            ally.OnMovementEnded -= Ally_MovementEnded;
            ally.MovementStarted -= Ally_MovementStarted;
        }

        foreach (AbstractFighter enemy in CombatManager.Instance.GetFighters(!playerIsAttacker, null, true))
        {
            enemy.OnPreAttack -= Enemy_OnPreAttack;
            enemy.MyLifeModule.OnKill -= Enemy_MyLifeModule_OnKill;
            enemy.OnMovementEnded -= Enemy_MovementEnded;
            enemy.MovementStarted -= Enemy_MovementStarted;
        }
    }

    /// <summary>
    /// Timer has ended so we are gonna reset it and make an aletory evaluation for one of the evaluators
    /// </summary>
    public void RandomEvaluationBetweenPlayerAndEnemy(SkillAIEvaluationTrigger _trigger)
    {
        // 0 picks the attacker and 1 the defender; any other value returns without evaluating. The
        // timer that was not picked stays expired, so it is considered again at the next step
        // start.
        int aletoryDecision = CombatRandom.Range(AI_DIRECTOR_SEED_ID, 0, 2, "[CombatRandom.Range(seedID]"); //In some scenarios we are using a total random decision so the result has to be constant

        if (aletoryDecision == 0)
        {
            // The multiplier is read before the evaluation here, but after it in
            // TimerSkillsEvaluation.
            float multiplier = GetTicksMultiplierBasedOnGameProgress(playerIsAttacker);
            bool isReset = RunSkillsEvaluation(attackerEvaluator, _trigger);

            if (isReset)
                attackerTimer.Reset(multiplier);

            return;
        }

        if (aletoryDecision != 1)
            return;

        float defenderMultiplier = GetTicksMultiplierBasedOnGameProgress(!playerIsAttacker);
        bool defenderEvaluation = RunSkillsEvaluation(defenderEvaluator, _trigger);

        if (defenderEvaluation)
            defenderTimer.Reset(defenderMultiplier);
    }

    private void TimerSkillsEvaluation()
    {
        bool attackerEvaluateTimer = false;
        bool defenderEvaluateTimer = false;

        // A timer only counts down while its evaluator is initialized and enabled. Both timers are
        // still checked below, so one that has already expired can fire without counting down this
        // step.
        if (attackerEvaluator.Initialized)
        {
            if (attackerEvaluator.enabled)
                attackerTimer.DecreaseCounter(1);
        }

        if (defenderEvaluator.Initialized && defenderEvaluator.enabled)
            defenderTimer.DecreaseCounter(1);

        attackerEvaluateTimer = attackerTimer.Evaluate();
        defenderEvaluateTimer = defenderTimer.Evaluate();

        if (attackerEvaluateTimer && defenderEvaluateTimer)
        {
            RandomEvaluationBetweenPlayerAndEnemy(SkillAIEvaluationTrigger.Timer);
            return;
        }

        if (attackerEvaluateTimer)
        {
            bool isReset = RunSkillsEvaluation(attackerEvaluator, SkillAIEvaluationTrigger.Timer);
            float multiplier = GetTicksMultiplierBasedOnGameProgress(playerIsAttacker);

            // A failed evaluation leaves the timer expired, so Timer evaluations are retried at
            // every later step start until one executes something.
            if (isReset)
                attackerTimer.Reset(multiplier);

            return;
        }

        if (defenderEvaluateTimer)
        {
            bool isReset = RunSkillsEvaluation(defenderEvaluator, SkillAIEvaluationTrigger.Timer);
            float multiplier = GetTicksMultiplierBasedOnGameProgress(!playerIsAttacker);
            
            if (isReset)
                defenderTimer.Reset(multiplier);
        }
    }

    private bool RunSkillsEvaluation(SkillsAIEvaluator _skillAiEvaluator, SkillAIEvaluationTrigger _trigger, AbstractFighter _triggerTarget = null)
    {
        bool result = false;
        // Timer calls skip the per-trigger countdown. Every other trigger spends one tick here
        // even when nothing is evaluated, including when the evaluator is not initialized. For
        // example, a first OnStepStart rolls 2, stores 1 and does not evaluate; the next call
        // stores 0 and passes.
        int remainingTicksForEvaluation = _trigger == SkillAIEvaluationTrigger.Timer ? 0 : DecreaseTicks(_trigger, _skillAiEvaluator.IsPlayer);

        //Decrease even if nothing gets evaluated this time
        ticksBetweenEvaluationsCounter--;
        // Runs on every call, gated or not, so the replay tick count stays in step with the
        // evaluation attempts.
        CombatManager.Instance.ReplayManager.IncrementTickCount(null);

        if (_skillAiEvaluator.Initialized && remainingTicksForEvaluation <= 0 && ticksBetweenEvaluationsCounter <= 0)
        {
            result = _skillAiEvaluator.SkillsEvaluation(_trigger, _triggerTarget);
            if (result)
            {
                ticksBetweenEvaluationsCounter = ticksBetweenEvaluations; //Something was executed, let's set the ticksCounter

                if (_trigger != SkillAIEvaluationTrigger.Timer)
                    SetTicksForNextEvaluation(_trigger, _skillAiEvaluator.IsPlayer);
            }
        }

        return result;
    }

    /// <summary>
    /// Forces the evaluation of all the triggers but has a race condition of the evaluation triggers in they by one prioritary action will end
    /// the evaluation set. It also forces the evaluation of all the triggers so the next time a skill is tried to evaluate on timer the evaluation won't pass.
    /// </summary>
    /// <param name="_evaluator">Skill Evaluator where we are forcefully restart the ticks </param>
    /// <param name="_triggersToClear">Dictionary related to which trigger we want to clear so the next evaluation goes through</param>
    /// <param name="_timerToReset">Timer we want to reset to force the evaluation</param>
    private void ForceAllSkillEvaluations(SkillsAIEvaluator _evaluator, Dictionary<SkillAIEvaluationTrigger, int> _triggersToClear, Timer _timerToReset)
    {
        // Zero makes the timer fire at the next step start once it is decremented, and -1 on the
        // shared counter lets the next gated call pass. A success inside this loop leaves that
        // counter at -1 rather than setting ticksBetweenEvaluations.
        _timerToReset.Force(0);
        ticksBetweenEvaluationsCounter = -1;
        // Triggers are tried in the order Enum.GetValues returns, and the Timer value is included.
        System.Array values = System.Enum.GetValues(typeof(SkillAIEvaluationTrigger));

        for (int j = 0; j < values.Length; j++)
        {
            SkillAIEvaluationTrigger triggerToForce = (SkillAIEvaluationTrigger)values.GetValue(j);

            //Overwrite the new values
            _triggersToClear[triggerToForce] = -1;
            //Break if something was executed at any step
            bool result = _evaluator.SkillsEvaluation(triggerToForce);

            if (result)
                break;
        }
    }

    /// <summary>
    /// Decresses the ticks for the next evaluation based on this trigger and return the amount
    /// </summary>
    public int DecreaseTicks(SkillAIEvaluationTrigger _trigger, bool _isPlayer)
    {
        // Seeds an unseen trigger first, so its first decrement already counts against the new
        // roll.
        int ticks = GetTicksForNextEvaluation(_trigger, _isPlayer);
        Dictionary<SkillAIEvaluationTrigger, int> triggers = _isPlayer ? triggersEvaluationTicksPlayer : triggersEvaluationTicksEnemy;

        triggers[_trigger] = ticks - 1;
        return triggers[_trigger];
    }
    
    /// <summary>
    /// Returns the ticks for the next evaluation of that trigger for that faction
    /// </summary>
    private int GetTicksForNextEvaluation(SkillAIEvaluationTrigger _trigger, bool _isPlayer)
    {
        int ticks = int.MaxValue;

        Dictionary<SkillAIEvaluationTrigger, int> triggers = _isPlayer ? triggersEvaluationTicksPlayer : triggersEvaluationTicksEnemy;

        if (triggers.ContainsKey(_trigger))
        {
            //Downticked already
            ticks = triggers[_trigger];
            return ticks;
        }

        ticks = SetTicksForNextEvaluation(_trigger, _isPlayer);
        return ticks;
    }

    /// <summary>
    /// Sets the amount of ticks for the next evaluation of that trigger for that faction and returns the value
    /// </summary>
    public int SetTicksForNextEvaluation(SkillAIEvaluationTrigger _trigger, bool _isPlayer)
    {
        Dictionary<SkillAIEvaluationTrigger, int> triggers = _isPlayer ? triggersEvaluationTicksPlayer : triggersEvaluationTicksEnemy;
        //Get the multiplier for the ticks depending on the remaining life of the rest of the fighters
        float multiplier = GetTicksMultiplierBasedOnGameProgress(_isPlayer);

        if (!triggers.ContainsKey(_trigger))
            triggers.Add(_trigger, int.MaxValue);

        int minSeedValue = Mathf.FloorToInt(minTicksForTriggers * multiplier);
        int maxSeedValue = Mathf.FloorToInt(maxTicksForTriggers * multiplier);
        int newTicksValue = CombatRandom.Range(AI_DIRECTOR_SEED_ID, minSeedValue, maxSeedValue, "TicksForNextEvaluation"); //Forcing this value for self managed randomness

        triggers[_trigger] = newTicksValue;
        return triggers[_trigger];
    }

    /// <summary>
    /// Returns the ticks counters for all triggers on this faction
    /// </summary>
    public Dictionary<SkillAIEvaluationTrigger, int> GetTriggerDates(bool _isPlayer = true)
    {
        // Returns the live table itself, so changes made by the caller change the director's
        // countdowns.
        return _isPlayer ? triggersEvaluationTicksPlayer : triggersEvaluationTicksEnemy;
    }

    /// <summary>
    /// Returns this series of multipliers based on the remaining life for the enemy fighters:
    /// 1: 100% - 75% - multiplies by 1f
    /// 2: 74% - 50% - multiplies by 0.75f
    /// 3: 49% - 25% - multiplies by 0.5f
    /// 4: 24% - 0% - multipies by 0.25f
    /// </summary>
    private float GetTicksMultiplierBasedOnGameProgress(bool _isPlayer)
    {
        var fighters = CombatManager.Instance.GetFighters(_isPlayer);

        float remainingLifePercentage = 0f;

        // Averages life percentages across the fighters GetFighters returns for the flag. When the
        // list is empty, 0f / 0 gives NaN, every comparison below is false, and the multiplier
        // stays 1.
        for (int i = 0; i < fighters.Length; i++)
        {
            remainingLifePercentage += fighters[i].MyLifeModule.GetPercentage();
        }

        remainingLifePercentage /= fighters.Length;
        float toReturn = 1f;

        // Exact bounds: above 0.75 gives 1; from 0.5 to 0.75 inclusive gives 0.75, so exactly 0.5
        // lands here; above 0.25 up to below 0.5 gives 0.5; 0.25 or less gives 0.25. For example,
        // an average of 0.3 gives 0.5.
        if (remainingLifePercentage >= 0.5f && remainingLifePercentage <= 0.75f)
        {
            toReturn = .75f;
        }
        else
        {
            if (remainingLifePercentage > 0.25f && remainingLifePercentage <= 0.5f)
            {
                toReturn = .5f;
            }
            else
            {
                if (remainingLifePercentage <= 0.25f)
                {
                    toReturn = .25f;
                }
            }
        }

        return toReturn;
    }
}
