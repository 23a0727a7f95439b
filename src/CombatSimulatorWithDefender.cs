/*
 * Estimates the outcome of a fight between a CombatManager's attacking and defending fighters
 * without playing it out. GenerateSimulationData records each fighter's id, power, health fraction
 * and maximum life. SimulateMatch then scales power by health, and attacker power by the
 * attacker-to-defender count ratio. It averages scaled power gaps across opposing pairs and turns
 * the summed attacker averages into a winner plus a remaining-health fraction per fighter. Losers
 * drop to zero health, while winners share a loss that shrinks as the margin grows, split against
 * their average advantage and capped per fighter by recursion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CombatSimulatorWithDefender : MonoBehaviour
{
    /// <summary>
    /// Divisor for every power difference in GetPowerRelation, so a gap of 3.5 power gives a
    /// relation of 1.
    /// </summary>
    private static readonly float POWER_RELATION = 3.5f;

    public static CombatSimulatorWithDefender Instance { get; private set; }
    /// <summary>
    /// Each Awake overwrites Instance, so with several components the last one awakened is the one
    /// exposed.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }
    
    private void OnDestroy()
    {
        // Cleared unconditionally, even if Instance already points to another component.
        Instance = null;
    }

    /// <summary>
    /// Builds a fresh snapshot. SimulateMatch changes power in place, so simulating the same
    /// snapshot twice applies the health and count scaling twice.
    /// </summary>
    public CombatSimulatorData GenerateSimulationData(CombatManager _combatManager)
    {
        CombatSimulatorData _combatSimulatorData = new CombatSimulatorData();

        var attackingFighters = _combatManager.GetFighters(true, null);
        _combatSimulatorData.attackers = GenerateFighterSimulationData(attackingFighters);

        var defendingFighters = _combatManager.GetFighters(false, null);
        _combatSimulatorData.defenders = GenerateFighterSimulationData(defendingFighters);

        return _combatSimulatorData;
    }

    public CombatSimulationResult SimulateMatch(CombatSimulatorData _combatSimulatorData)
    {
        CombatSimulationResult _combatSimulationResult = new CombatSimulationResult();

        // A missing input returns null rather than the empty result created above.
        if (_combatSimulatorData == null)
            return null;

        if (_combatSimulatorData.attackers == null)
            return null;

        if (_combatSimulatorData.defenders == null)
            return null;

        // Order matters: both sides are scaled by health first, then only attackers by the count
        // ratio, and both steps write into the caller's arrays.
        ReducePowerByHealth(_combatSimulatorData.attackers);
        ReducePowerByHealth(_combatSimulatorData.defenders);

        // Two attackers against one defender double each attacker's power; one against two halves
        // it.
        ModifyPowerByNumberOFFighters(_combatSimulatorData.attackers, _combatSimulatorData.defenders);

        float _combatResult = 0;
        List<float> _powerMeanByAttacker = new List<float>();
        List<float> _powerMeanByDefender = new List<float>();
        
        // Example: attackers at 40 and 20 power against one defender at 10, all at full health,
        // become 80 and 40 after the count ratio. Their means are 20 and about 8.57, so
        // _combatResult is about 28.57.
        for(int i = 0; i < _combatSimulatorData.attackers.Length; i++)
        {
            FighterSimulatorData _attackerFighter = _combatSimulatorData.attackers[i];
            float _attackResult = 0;
            
            int _totalDefender = 0;
            
            for (_totalDefender = 0; _totalDefender < _combatSimulatorData.defenders.Length;
                _totalDefender++)
            {
                _attackResult += GetPowerRelation(_attackerFighter, _combatSimulatorData.defenders[_totalDefender]);
            }

            // _totalDefender equals defenders.Length after the loop, so this is the attacker's
            // mean relation against every defender.
            float _attackMean = _attackResult / _totalDefender;

            _powerMeanByAttacker.Add(_attackMean);

            _combatResult += _attackMean;
        }

        // Mirror of the attacker loop with the subtraction reversed. These means only drive the
        // defenders' health split; in the example the defender gets ((10-80)+(10-40))/3.5/2, about
        // -14.29.
        foreach (var _defender in _combatSimulatorData.defenders)
        {
            float _defenderPowerMean = 0;
            int _totalAttacker = 0;
            for (_totalAttacker = 0; _totalAttacker < _combatSimulatorData.attackers.Length; _totalAttacker++)
            {
                _defenderPowerMean += GetPowerRelation(_defender, _combatSimulatorData.attackers[_totalAttacker]);
            }
            float PowerMeanAux = _defenderPowerMean / _totalAttacker;
            _powerMeanByDefender.Add(PowerMeanAux);
        }

        FillAttackerAndDefenderResult(_combatResult, _combatSimulationResult, _powerMeanByAttacker,
            _powerMeanByDefender, _combatSimulatorData.attackers, _combatSimulatorData.defenders);
        
        return _combatSimulationResult;
    }

    private void ReducePowerByHealth(FighterSimulatorData[] _fighters)
    {
        foreach (var _fighter in _fighters)
        {
            // healthRemaining is treated as a fraction of maximum life, so a fighter at half
            // health fights at half power.
            _fighter.power *= _fighter.healthRemaining;
        }
    }

    private void ModifyPowerByNumberOFFighters(FighterSimulatorData[] _attackers, FighterSimulatorData[] _defenders)
    {
        float _modifier = 0;
        var _numberOfAttackers = _attackers.Length;
        var _numberOfDefenders = _defenders.Length;

        // The float cast avoids integer division, which would turn 1 attacker against 2 defenders
        // into 0.
        _modifier = _numberOfAttackers / (float) _numberOfDefenders;

        foreach (var _attacker in _attackers)
        {
            _attacker.power *= _modifier;
        }
    }

    private float GetPowerRelation(FighterSimulatorData _attacker, FighterSimulatorData _defender)
    {
        float _powerRelationResult = (_attacker.power - _defender.power) / POWER_RELATION;

        return _powerRelationResult;
    }

    private void FillAttackerAndDefenderResult(float _combatResult, CombatSimulationResult _simulationResult, List<float> _powerMeanByAttacker, List<float> _powerMeanByDefender, FighterSimulatorData[] _attackers, FighterSimulatorData[] _defenders)
    {
        // A result of exactly 1 or less counts as an attacker loss, so the attacker needs a summed
        // mean above 1 to win.
        if (_combatResult <= 1)
        {
            _simulationResult.attackerFighterResults = FillFightersCombatResult(_attackers, 0);

            _simulationResult.attackerWon = false;

            // At a margin of 100 or more the winners take no damage, and their fraction is set to
            // 1 whatever health they started with.
            if (_combatResult <= -100)
            {
                _simulationResult.defenderFighterResults = FillFightersCombatResult(_defenders, 1);
            }
            else
            {
                _simulationResult.defenderFighterResults =
                    FightersResultSimulationAux(_combatResult, _defenders, _powerMeanByDefender);
            }
        }
        else
        {
            _simulationResult.defenderFighterResults = FillFightersCombatResult(_defenders, 0);

            _simulationResult.attackerWon = true;

            if (_combatResult >= 100)
            {
                _simulationResult.attackerFighterResults = FillFightersCombatResult(_attackers, 1);
            }
            else
            {
                _simulationResult.attackerFighterResults =
                    FightersResultSimulationAux(_combatResult, _attackers, _powerMeanByAttacker);
            }
        }

        // Holds the signed summed mean that decided the outcome.
        _simulationResult.attackerDefenderRelation = _combatResult;
    }

    private CombatSimulationResult.FighterSimulatorResult[] FightersResultSimulationAux(float _combatResult,
        FighterSimulatorData[] _fightersSimulationData, List<float> _fightersPowerMean)
    {
        // Only the size of the margin matters from here on, whichever side won.
        _combatResult = Mathf.Abs(_combatResult);

        // Fraction of the side's pooled current health to lose: a margin of 28.57 gives 1 -
        // 0.2857, about 0.714.
        float _totalHealthRemaining = 1 - _combatResult / 100;

        // Shift added to every mean: twice the absolute value of each negative mean, summed, so no
        // entry stays negative.
        float _minimoAbsoluto = 0;
        bool _hayCero = false;
        foreach (var _powerMean in _fightersPowerMean)
        {
            var _ratio = (float) _powerMean;

            if (_ratio < 0)
            {
                _minimoAbsoluto += 2 * Mathf.Abs(_ratio);
            }
            else if (_ratio == 0)
            {
                _hayCero = true;
            }
        }

        // When any mean is exactly zero, the sum of all absolute means is also added, lifting the
        // zero entry above zero if any other mean is nonzero.
        float _refuerzoPorCero = 0;
        if (_hayCero)
        {
            foreach (var _powerMean in _fightersPowerMean)
            {
                var _ratio = (float) _powerMean;
                _refuerzoPorCero += Mathf.Abs(_ratio);
            }
        }

        List<float> _fightersResultAux = new List<float>();

        float _sumaResultadosAux = 0;
        foreach (var _powerMean in _fightersPowerMean)
        {
            var _ratio = (float) _powerMean;
            
            float _resultadoAux = _ratio + _minimoAbsoluto + _refuerzoPorCero;

            _fightersResultAux.Add(_resultadoAux);

            _sumaResultadosAux += _resultadoAux;
        }

        // Each value becomes the sum of the others, reversing the order: [20, 8.57] with sum 28.57
        // becomes [8.57, 20], so the fighter with the larger advantage takes the smaller share of
        // loss. A single fighter keeps its value.
        if (_fightersResultAux.Count > 1)
        {
            for (int i = 0; i < _fightersResultAux.Count; i++)
            {
                float _accRestoAux = 0;
                _accRestoAux = _sumaResultadosAux - _fightersResultAux[i];
                _fightersResultAux[i] = _accRestoAux;
            }
        }

        List<float> _finalWeights = new List<float>();
        foreach (var _aux in _fightersResultAux)
        {
            var _finalWeightAux = (float) _aux;
            // The example gives [0.3, 0.7]. With several fighters these weights add up to the
            // count minus one, and RecursiveLossHealth renormalizes them; a non-positive sum gives
            // every fighter 1, an even split.
            float _auxValue = _sumaResultadosAux > 0 ? _finalWeightAux / _sumaResultadosAux : 1f;
            _finalWeights.Add(_auxValue);
        }

        float _totalHealth = 0;
        foreach (var _fighter in _fightersSimulationData)
        {
            // Pooled current health of the whole side, in life units.
            _totalHealth += _fighter.totalLife * _fighter.healthRemaining;
        }

        float _totalHealthToLose = _totalHealth * _totalHealthRemaining;

        float[] _fightersHealthToLose = new float[_fightersSimulationData.Length];

        // Fills _fightersHealthToLose with each fighter's capped loss in life units and normalizes
        // _finalWeights in place.
        RecursiveLossHealth(_totalHealthToLose, _finalWeights, _fightersSimulationData, ref _fightersHealthToLose);

        List<float> _percentages = new List<float>();

        for (int i = 0; i < _finalWeights.Count; i++)
        {
            // Remaining health as a fraction of maximum life: a fighter with 100 max life at full
            // health that loses 45 ends at 0.55.
            float _auxHealthPercentage = (_fightersSimulationData[i].totalLife * _fightersSimulationData[i].healthRemaining - _fightersHealthToLose[i]) /
                                         _fightersSimulationData[i].totalLife;
            _percentages.Add(_auxHealthPercentage);
        }

        var _results = new CombatSimulationResult.FighterSimulatorResult[_fightersSimulationData.Length];

        for (int i = 0; i < _results.Length; i++)
        {
            _results[i] = new CombatSimulationResult.FighterSimulatorResult();
            _results[i].fighter = _fightersSimulationData[i].fighterID;
            _results[i].healthRemaining = _percentages[i];
        }

        return _results;
    }

    /// <summary>
    /// Example: 150 to lose, weights [0.3, 0.7] and 100 health each assign 45 and 105. The second
    /// fighter is capped at 100, and the 5 of overflow is passed on with weights [0.3, 0]. Those
    /// normalize to [1, 0], so the first fighter ends up losing 50.
    /// </summary>
    private void RecursiveLossHealth(float _totalHealthToLose, List<float> _weight, FighterSimulatorData[] _attackers,
        ref float[] _fightersHealthToLose)
    {
        float _weightAcc = 0;
        foreach (var _float in _weight)
        {
            _weightAcc += _float;
        }

        // Normalizing here accepts weights with any positive sum, including the lists with zeroed
        // entries built for recursion.
        for (int i = 0; i < _weight.Count; i++)
        {
            _weight[i] = _weight[i]/_weightAcc;
        }
        
        List<float> _healthToLose = new List<float>();

        for (int i = 0; i < _weight.Count; i++)
        {
            _healthToLose.Add(_weight[i] * _totalHealthToLose);
        }

        List<float> _newWeigth = new List<float>();

        var _accNotUsed = 0f;
        var _recursiveNedeed = false;
        for (int i = 0; i < _healthToLose.Count; i++)
        {
            // Health still available after losses assigned in earlier rounds.
            var _healthFighter = _attackers[i].totalLife * _attackers[i].healthRemaining - _fightersHealthToLose[i];
            // Only a strict excess caps a fighter; a loss equal to its remaining health takes the
            // else branch.
            if (_healthToLose[i] > _healthFighter)
            {
                _accNotUsed += _healthToLose[i] - _healthFighter;
                // A zero weight keeps a capped fighter out of every later round.
                _newWeigth.Add(0);
                _fightersHealthToLose[i] += _healthFighter;
                _recursiveNedeed = true;
            }
            else
            {
                _fightersHealthToLose[i] += _healthToLose[i];
                _newWeigth.Add(_weight[i]);
            }
        }

        // Recursion stops once a round caps nobody.
        if (_recursiveNedeed)
            RecursiveLossHealth(_accNotUsed, _newWeigth, _attackers, ref _fightersHealthToLose);
    }

    /// <summary>
    /// Gives every fighter on a side the same health fraction: 0 for the losing side, or 1 for
    /// winners at a margin of 100 or more.
    /// </summary>
    private CombatSimulationResult.FighterSimulatorResult[] FillFightersCombatResult(
        FighterSimulatorData[] _attackers, float _healthRemaining)
    {
        var _fightterResult = new CombatSimulationResult.FighterSimulatorResult[_attackers.Length];

        for (int i = 0; i < _attackers.Length; i++)
        {
            _fightterResult[i] = new CombatSimulationResult.FighterSimulatorResult();
            // Labelled by fighterID, as in the weighted results.
            _fightterResult[i].fighter = _attackers[i].fighterID;
            _fightterResult[i].healthRemaining = _healthRemaining;
        }

        return _fightterResult;
    }

    private FighterSimulatorData[] GenerateFighterSimulationData(AbstractFighter[] _fighters)
    {
        var _fightersSimulationData = new FighterSimulatorData[_fighters.Length];

        for (int i = 0; i < _fighters.Length; i++)
        {
            _fightersSimulationData[i] = new FighterSimulatorData();
            // Fighters without data are identified by their GameObject name instead of Data.id.
            string _fighterID = !_fighters[i].HasData() ? _fighters[i].name : _fighters[i].Data.id;
            _fightersSimulationData[i].fighterID = _fighterID;
            _fightersSimulationData[i].power = _fighters[i].MyStats.GetPower(false);
            // The simulation uses this as a fraction of maxLife, both to scale power and to
            // compute current health.
            _fightersSimulationData[i].healthRemaining = _fighters[i].MyLifeModule.GetPercentage();
            _fightersSimulationData[i].totalLife = _fighters[i].MyLifeModule.maxLife;
        }

        return _fightersSimulationData;
    }

    /// <summary>
    /// Logs LOSE for a relation of zero or below and WIN otherwise, followed by each attacker's and
    /// each defender's id and remaining health fraction.
    /// </summary>
    private void PrintCombatSimulationResult(CombatSimulationResult _combatResult)
    {
        if (_combatResult.attackerDefenderRelation <= 0)
        {
            Debug.Log("LOSE   (" + _combatResult.attackerDefenderRelation + ")");
        }
        else
        {
            Debug.Log("WIN   (" + _combatResult.attackerDefenderRelation + ")");
        }

        foreach (var _attacker in _combatResult.attackerFighterResults)
        {
            Debug.Log(_attacker.fighter + ": " + _attacker.healthRemaining + " / ");
        }

        Debug.Log("**DEFENSE RESULT**");

        foreach (var _attacker in _combatResult.defenderFighterResults)
        {
            Debug.Log(_attacker.fighter + ": " + _attacker.healthRemaining + " / ");
        }
    }

    [Serializable]
    public class FighterSimulatorData
    {
        public string fighterID;
        public float power;
        public float healthRemaining;
        public float totalLife;
    }

    public class CombatSimulationResult
    {
        public class FighterSimulatorResult
        {
            public string fighter;
            /// <summary>
            /// Fraction of the fighter's maximum life left after the simulated fight.
            /// </summary>
            public float healthRemaining;
        }

        public FighterSimulatorResult[] attackerFighterResults;
        public FighterSimulatorResult[] defenderFighterResults;

        /// <summary>
        /// Summed attacker mean, where above 1 means the attacker won.
        /// </summary>
        public float attackerDefenderRelation;
        public bool attackerWon;
    }

    public class CombatSimulatorData
    {
        public FighterSimulatorData[] attackers;
        public FighterSimulatorData[] defenders;
    }

    private void Update()
    {
        // Pressing S runs the full snapshot, simulate and log pipeline against
        // CombatManager.Instance.
        if (Input.GetKeyDown(KeyCode.S))
        {
            PrintCombatSimulationResult(SimulateMatch(GenerateSimulationData(CombatManager.Instance)));
        }
    }
}
