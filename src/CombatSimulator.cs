/*
 * Estimates the outcome of a fight without running it. GenerateSimulationData copies each fighter
 * from a CombatManager into plain records. SimulateMatch then scales those records' power in
 * place, first by health and then by the size ratio of the two sides. It sums each attacker's mean
 * power edge over all defenders into one relation and passes it to AttackerResult. That method
 * decides the winner and, on a partial win, spreads a health loss across the attackers, with
 * RecursiveLossHealth moving any loss a fighter cannot absorb onto the others.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatSimulator : MonoBehaviour {

    #region Fields


    #endregion

    #region Properties

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before the component wakes and after it
    /// is destroyed.
    /// </summary>
    public static CombatSimulator Instance { get; private set; }

    #endregion

    void Awake()
    {
        Instance = this;
    }
        
    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Generates the combat simulator data.
    /// </summary>
    /// <param name="_combatManager">Combat manager.</param>
	public CombatSimulatorData GenerateSimulationData(CombatManager _combatManager)
    {
        CombatSimulatorData combatSimulatorData = new CombatSimulatorData();

        //Get Attacker Fighters Info
        AbstractFighter[] attackerFighters = _combatManager.GetFighters(true);
        // Each side becomes a new array of new records, so the later in-place power changes made
        // by SimulateMatch leave the fighters themselves untouched.
        combatSimulatorData.attackers = GenerateFighterSimulationData(attackerFighters);

        //Get Defender Fighters Info
        AbstractFighter[] defenderFighters = _combatManager.GetFighters(false);
        combatSimulatorData.defenders = GenerateFighterSimulationData(defenderFighters);

        return combatSimulatorData;
    }

	/// <summary>
	/// Returns null when the data or either side's array is null. The passed records are changed in
	/// place, since power is scaled twice, so each call needs freshly generated data; reusing the
	/// same data would compound the scaling.
	/// </summary>
	public CombatSimulationResult SimulateMatch(CombatSimulatorData _combatSimulatorData)
    {
        CombatSimulationResult simulationResult = new CombatSimulationResult();
        float powerRelation = 0f;
        List<float> powerMeanByAttacker = new List<float>();

        #region NULL CHECKS
        if (_combatSimulatorData == null)
            return null;

        if (_combatSimulatorData.attackers == null)
            return null;

        if (_combatSimulatorData.defenders == null)
            return null;
        #endregion

        ReducePowerByHealth (_combatSimulatorData.attackers);
        ReducePowerByHealth (_combatSimulatorData.defenders);
        // Only attackers are scaled, by attacker count over defender count: with 2 attackers
        // against 1 defender each attacker's power doubles, and with 1 against 2 it halves.
        ModifyPowerByNumberOFFighters (_combatSimulatorData.attackers, _combatSimulatorData.defenders);

        //Compare powers
        foreach (FighterSimulatorData attacker in _combatSimulatorData.attackers) 
        {
            float powerRelationByAttacker = 0f;
            int i = 0;
            for (; i < _combatSimulatorData.defenders.Length; i++) 
            {
                powerRelationByAttacker += GetPowerRelation (attacker, _combatSimulatorData.defenders[i]);
            }

            // i equals the defender count here, so this is the attacker's mean edge over all
            // defenders.
            float powerMeanByAttackerValue = powerRelationByAttacker / i;

            powerMeanByAttacker.Add (powerMeanByAttackerValue);
            // Means are summed across attackers, not averaged. For example, two attackers of power
            // 10 at full health against one defender of power 10 become 20 each after the size
            // ratio, so each mean is (20 - 10) / 3.5 ≈ 2.86 and the relation is about 5.71.
            powerRelation += powerMeanByAttackerValue;
        }

        AttackerResult (powerRelation, simulationResult, powerMeanByAttacker, _combatSimulatorData.attackers);

        return simulationResult;
    }



    #region Power Functions
    /// <summary>
    /// Reduces the power by health.
    /// </summary>
    /// <param name="_fighters">Fighters.</param>
    private void ReducePowerByHealth(FighterSimulatorData[] _fighters)
    {
        foreach (FighterSimulatorData fighter in _fighters) {
            fighter.power *= fighter.healthRemaining;
        }
    }

    private void ModifyPowerByNumberOFFighters(FighterSimulatorData[] _attackers, FighterSimulatorData[] _defenders)
    {

        float PowerMultiplier = (float)_attackers.Length / _defenders.Length;

        foreach (FighterSimulatorData fighter in _attackers) {
            fighter.power *= PowerMultiplier;
        }
    }

    /// <summary>
    /// Gets the power relation.
    /// </summary>
    /// <returns>The power relation.</returns>
    /// <param name="_attacker">Attacker.</param>
    /// <param name="_defender">Defender.</param>
    private float GetPowerRelation(FighterSimulatorData _attacker, FighterSimulatorData _defender)
    {
        // Positive when the attacker is stronger; a power gap of 3.5 gives exactly 1.
        float ret = ( _attacker.power - _defender.power ) / POWER_RELATION;

        return ret;
    }
    #endregion


    /// <summary>
    /// The relation picks one of three outcomes. At or below 1 the attackers lose and all get
    /// health 0. At 100 or more they win with health 1. Between those values they win but lose a
    /// share of their combined current health. Only attacker results are filled.
    /// </summary>
    private void AttackerResult(float _combatResult, CombatSimulationResult _simulationResult, List<float> _powerMeanByAttacker, FighterSimulatorData[] _attackers)
    {
        if (_combatResult <= 1f)
        {
            _simulationResult.attackerFighterResults = FillFightersCombatResult(_attackers, 0);
            _simulationResult.attackerWon = false;
        }
        else
        {
            _simulationResult.attackerWon = true;

            if (_combatResult >= 100f)
            {
                _simulationResult.attackerFighterResults = FillFightersCombatResult(_attackers, 1);
            }
            else
            {
                // alpha is the share of current health lost, falling linearly from 0.99 just above
                // a relation of 1 to 0 at 100; the relation of about 5.71 above gives alpha ≈
                // 0.943.
                float alpha = 1f - _combatResult / 100f;

                // make all power value positive
                float positiveMultBy2 = 0;
                bool hasZeroPower = false;
                foreach (float val in _powerMeanByAttacker) {
                    if (val < 0)
                        positiveMultBy2 += 2 * Mathf.Abs (val);
                    else if (val == 0)
                        hasZeroPower = true;
                }

                float addedValue = 0;
                // When a mean is exactly zero, the sum of all magnitudes is added too, so that
                // fighter does not get a zero weight; if every mean is zero they all stay zero.
                if (hasZeroPower)
                {
                    foreach (float val in _powerMeanByAttacker) {
                        addedValue += Mathf.Abs (val);
                    }
                }

                List<float> allMultipliers = new List<float> ();
                float totalWeight = 0;
                foreach (float val in _powerMeanByAttacker) {
                    float tempVal = val + positiveMultBy2 + addedValue;
                    allMultipliers.Add (tempVal);

                    totalWeight += tempVal;
                } 

                // Each value becomes the total of the others, so a stronger attacker takes a
                // smaller share of the loss: [4, 1] with total 5 becomes [1, 4]. A single
                // attacker's value is left as it is.
                if (allMultipliers.Count > 1)
                {
                    for (int i = 0; i < allMultipliers.Count; i++)
                    {
                        float val = 0;
                        val = totalWeight - allMultipliers [i];

                        allMultipliers [i] = val;
                    }
                }

                List<float> fightersWeight = new List<float> ();
                foreach (float val in allMultipliers) {
                    // Dividing by the pre-inversion total gives [0.2, 0.8] in the example; with
                    // several attackers the weights sum to the attacker count minus one, and
                    // RecursiveLossHealth normalises them.
                    float newVal = val / totalWeight;

                    fightersWeight.Add (newVal);
                }

                //get damage distribution
                float totalLifePercentage = 0;
                foreach (FighterSimulatorData fighter in _attackers) {
                    totalLifePercentage += ( fighter.totalLife * fighter.healthRemaining );
                }
                // The loss is in absolute health units: the sum over attackers of totalLife times
                // the remaining fraction, scaled by alpha.
                float totalHealthToLoose = totalLifePercentage * alpha;

                float[] newFightersRemainingHealth = new float[_attackers.Length];
                // The array receives the absolute health each attacker loses, added up over all
                // passes.
                RecursiveLossHealth (totalHealthToLoose, fightersWeight, _attackers, ref newFightersRemainingHealth);

                List<float> newHealthPercentages = new List<float> ();
                for (int i = 0; i < fightersWeight.Count; i++) {
                    // The result is a fraction of full life, not of the health the fighter had
                    // before. With totalLife 200, current health 150 and 50 lost, the result is 0.5.
                    float newHPP = (_attackers[i].totalLife * _attackers[i].healthRemaining - newFightersRemainingHealth[i]) / _attackers[i].totalLife;
                    newHealthPercentages.Add (newHPP);
                }

                //create return objects for attackers;
                _simulationResult.attackerFighterResults = new CombatSimulationResult.FighterSimulatorResult[_attackers.Length];

                for (int i = 0; i < _simulationResult.attackerFighterResults.Length; i++)
                {
                    _simulationResult.attackerFighterResults [i] = new CombatSimulationResult.FighterSimulatorResult ();
                    _simulationResult.attackerFighterResults [i].fighter = _attackers [i].fighterID;
                    _simulationResult.attackerFighterResults [i].healthRemaining = newHealthPercentages [i];
                }
            }
        }

        // Stored for every outcome, including a loss.
        _simulationResult.attackerDefenderRelation = _combatResult;
    }

    /// <summary>
    /// Each pass normalises the weights in place, so the caller's list changes too. It splits the
    /// amount by those weights and caps each fighter at the health it still has. The capped excess
    /// becomes an overflow that the next pass spreads over the uncapped fighters only. Example:
    /// with 120 to lose, weights [0.5, 0.5] and current health [40, 200], the first pass takes 40
    /// and 60 and leaves 20 over; the second gives all 20 to the second fighter, for losses of [40,
    /// 80].
    /// </summary>
    private void RecursiveLossHealth(float _totalHealthToLose, List<float> _weight, FighterSimulatorData[] _attackers, ref float[] _fightersHealthToLose)
    {
        // normalize weight
        float totolWeight = 0;
        foreach (float w in _weight) {
            totolWeight += w;
        }

        for( int i = 0; i < _weight.Count; i++)
        {
            _weight [i] /= totolWeight;
        }

        // put them on scale 100%
        List<float> totalPool = new List<float> ();
        for( int i = 0; i < _weight.Count; i++)
        {
            totalPool.Add (_weight[i] * _totalHealthToLose);
        }

        // check if there is any health over flow so then redistribute that health to other fighters
        List<float> repartition = new List<float> ();
        float totalLifePercentage = 0;
        // isVirgin is set when any fighter was capped in this pass, and that triggers another
        // pass.
        bool isVirgin = false;
        for (int i = 0; i < totalPool.Count; i++) {
            float fighterRemainingHealth = _attackers [i].totalLife * _attackers [i].healthRemaining - _fightersHealthToLose [i];
            // Current health in absolute units is totalLife times the remaining fraction, less what
            // earlier passes already took. For example, 200 × 0.5 = 100 can be lost at most.
            if (totalPool [i] > fighterRemainingHealth) {

                // Collects the part of this fighter's share it could not absorb, in absolute
                // health rather than a percentage.
                totalLifePercentage += totalPool [i] - fighterRemainingHealth;
                // A weight of 0 keeps the capped fighter out of later passes.
                repartition.Add (0);
                _fightersHealthToLose [i] += fighterRemainingHealth;
                isVirgin = true;
            } else {

                _fightersHealthToLose [i] += totalPool[i];
                repartition.Add (_weight [i]);
            }
        }

        // if there was any overflow call recursive function again
        if (isVirgin)
            RecursiveLossHealth (totalLifePercentage, repartition, _attackers, ref _fightersHealthToLose);

    }

    /// <summary>
    /// Gives every attacker the same health fraction; used for the outright loss and outright win
    /// outcomes.
    /// </summary>
    private CombatSimulationResult.FighterSimulatorResult[] FillFightersCombatResult(FighterSimulatorData[] _attackers, float _healthRemaining)
    {
        CombatSimulationResult.FighterSimulatorResult[] ret = new CombatSimulationResult.FighterSimulatorResult[_attackers.Length];
        for (int i = 0; i < _attackers.Length; i++)
        {
            ret[i] = new CombatSimulationResult.FighterSimulatorResult();
            // Fighters in this path are labelled by their fighterID.
            ret[i].fighter = _attackers[i].fighterID;
            ret[i].healthRemaining = _healthRemaining;
        }

        return ret;
    }

    /// <summary>
    /// Copies ID, health fraction, maximum life and power for each fighter, index for index. A
    /// fighter without data is identified by its object name instead of its data id.
    /// </summary>
    private FighterSimulatorData[] GenerateFighterSimulationData(AbstractFighter[] _fighters)
    {
        FighterSimulatorData[] ret = new FighterSimulatorData[_fighters.Length];
        for (int i = 0; i < _fighters.Length; i++)
        {
            ret[i] = new FighterSimulatorData();
            string fighterID = (!_fighters[i].HasData()) ? _fighters[i].name : _fighters[i].Data.id;
            ret[i].fighterID = fighterID;
            // Later code multiplies this by totalLife to get absolute health, so it is treated as
            // a fraction of full life.
            ret[i].healthRemaining = _fighters[i].MyLifeModule.GetPercentage();
            ret[i].totalLife = _fighters[i].MyLifeModule.maxLife;
            ret[i].power = _fighters[i].MyStats.GetPower();
        }

        return ret;
    }



    /// <summary>
    /// Labels a relation at or below 0 as LOSE and anything above it as WIN, with the relation in
    /// brackets.
    /// </summary>
    private void PrintCombatSimulationResult(CombatSimulationResult _combatResult)
    {
        string final = "WIN   ("+_combatResult.attackerDefenderRelation+")";

        if (_combatResult.attackerDefenderRelation <= 0)
        {
            final = "LOSE   ("+_combatResult.attackerDefenderRelation+")";
        }

        foreach (CombatSimulationResult.FighterSimulatorResult fighter in _combatResult.attackerFighterResults)
        {

        }
    }

    #region Constants
    /// <summary>
    /// Divides every attacker-defender power difference in GetPowerRelation.
    /// </summary>
    const float POWER_RELATION = 3.5f;
    #endregion


    #region Inner Classes
    /// <summary>
    /// Per-fighter snapshot whose power is rewritten in place by SimulateMatch.
    /// </summary>
    [System.Serializable]
    public class FighterSimulatorData
    {
        public string fighterID;
        public float healthRemaining;
        public float totalLife;
        public float power;
    }

    /// <summary>
    /// Holds per-fighter results for attackers only. Each healthRemaining is a fraction of full
    /// life: 0 on a loss, 1 at a relation of 100 or more, otherwise the value computed from the
    /// distributed loss.
    /// </summary>
    public class CombatSimulationResult
    {
        public bool attackerWon;
        public float attackerDefenderRelation;
        public FighterSimulatorResult[] attackerFighterResults;

        #region Inner Classes
        public class FighterSimulatorResult
        {
            public string fighter;
            public float healthRemaining;
        }
        #endregion
    }


    /// <summary>
    /// Input to SimulateMatch; a null array on either side makes it return null.
    /// </summary>
    public class CombatSimulatorData
    {
        public FighterSimulatorData[] attackers;
        public FighterSimulatorData[] defenders;
    }
    #endregion
}
