/*
 * Shows a combat window's round count and per-fighter-class limits. Either Initialize shows an
 * error and stops when play is not allowed; otherwise the chained overload takes rounds from the
 * stored stage, the other from a ROUNDS combat mode at the player's current HQ level. Both then
 * call ConfigureRounds and ConfigureCounters, which clones a hidden template counter per
 * restricted class; Close destroys those clones so a later setup starts clean.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class CounterCombatWindowModule : MonoBehaviour
{
    public void Initialize(BaseMatch _base, bool _canPlay)
    {
        if (!_canPlay)
        {
            ShowError();
            return;
        }

        ConfiguereCountersForIndividualMission(_base);
    }

    public void Initialize(SerializableChainedMatch _match, int _stageNumber, bool _canPlay, int _hqLevel)
    {
        if (!_canPlay)
        {
            ShowError();
            return;
        }

        // Stored before configuring because ConfigureCountersForSinglePlayerEvents reads the
        // rounds count from match.stages[stageNumber].
        stageNumber = _stageNumber;
        match = _match; 
        ConfigureCountersForSinglePlayerEvents(match.GetConfiguredMatch(stageNumber), _hqLevel);
    }

    public void Close()
    {
        // Keeps only the template and the all-class counter; every other sibling under their
        // parent is destroyed.
        foreach(Transform _child in referenceFighterCounter.transform.parent)
        {
            if (_child != referenceFighterCounter.transform && _child != fighterCounterForAll.transform)
                Destroy(_child.gameObject);
        }
    }

    #region Counters and Round Config
    private void ConfigureCountersForSinglePlayerEvents(BaseMatch _baseMatch, int _hqLevel)
    {   
        int rounds = 0;
        rounds = match.stages[stageNumber].GetRoundsCount(true, _hqLevel);

        ConfigureRounds(_baseMatch.mode, rounds);
        ConfigureCounters(_baseMatch);
    }

    private void ConfiguereCountersForIndividualMission(BaseMatch _baseMatch)
    {   
        int rounds = 0;
        // Only the ROUNDS mode yields a combat mode object; any other mode leaves rounds at 0.
        RoundsCombatMode roundsMode = null;
        switch(_baseMatch.mode) 
        {
            case MatchMode.ROUNDS:
                roundsMode = _baseMatch.GetCombatModeSO<RoundsCombatMode>();
                break;
            default:
                break;
        }
        
        if (roundsMode != null)
        {
            int _hqLevel = GameFSM.gameData.GetHqLevel();
            rounds = roundsMode.GetRoundsCount(true, _hqLevel);
        }

        ConfigureRounds(_baseMatch.mode, rounds);
        ConfigureCounters(_baseMatch);
    }

    private void ConfigureRounds(MatchMode _matchMode, int _roundNumber)
    {
        switch (_matchMode)
        {
            // ROUNDS and ROUNDS_SURVIVAL show the numeric count, ROUNDS_HORDE shows the infinite
            // marker instead; every other mode hides all three round elements.
            case MatchMode.ROUNDS:
            case MatchMode.ROUNDS_SURVIVAL:
            case MatchMode.ROUNDS_HORDE:
                roundsNumberGameObject.SetActive(true);
                
                if (_matchMode != MatchMode.ROUNDS_HORDE)
                {
                    roundsText.gameObject.SetActive(true);
                    roundsInfinite.SetActive(false);
                    roundsText.text = _roundNumber.ToString();
                }
                else
                {
                    roundsText.gameObject.SetActive(false);
                    roundsInfinite.SetActive(true);
                }
                break;
            default:
                roundsText.gameObject.SetActive(false);
                roundsInfinite.SetActive(false);
                roundsNumberGameObject.SetActive(false);
                break;
        }
    }
    
    private void ConfigureCounters(BaseMatch _baseMatch)
    {
        errorMsg.gameObject.SetActive(false);

        gladiatorsCountersGameObject.gameObject.SetActive(true);

        // The template is reactivated before cloning so the clones start active; it is hidden
        // again at the end.
        referenceFighterCounter.gameObject.SetActive(true);
        fighterCounterForAll.gameObject.SetActive(true);

        List<FighterQuantityCounter> fighterCounterInstances = new List<FighterQuantityCounter>();
        FighterClassRestrictionsSV fighterClassRestriction;
        bool atLeastOneFighterWithoutQuantity = false;
        FighterQuantityCounter fighterCounterInstance;

        // Every FighterTypes value is queried; a null restriction means that class gets no
        // counter.
        foreach(FighterTypes fighterType in Enum.GetValues(typeof(FighterTypes)))
        {
            fighterClassRestriction = _baseMatch.GetFighterClassRestriction(fighterType, true);

            if (fighterClassRestriction != null)
            {
                if (fighterType == FighterTypes.ALL)
                {
                    fighterCounterForAll.Initialize(fighterClassRestriction);
                }
                else
                {
                    if (fighterClassRestriction.quantity > 0)
                    {
                        fighterCounterInstance = Instantiate(referenceFighterCounter);
                        fighterCounterInstance.transform.SetParent(referenceFighterCounter.transform.parent, false);
                        // Positive-quantity clones go to the front, so they end up in reverse
                        // enumeration order: classes A then B give B, A before the rest.
                        fighterCounterInstance.transform.SetAsFirstSibling();
                        fighterCounterInstance.Initialize(fighterClassRestriction);
                        fighterCounterInstances.Add(fighterCounterInstance);
                    }
                    else
                    {
                        // Clones for a zero or negative quantity are appended at the end and set
                        // the flag that keeps quantity texts visible.
                        atLeastOneFighterWithoutQuantity = true;
                        fighterCounterInstance = Instantiate(referenceFighterCounter);
                        fighterCounterInstance.transform.SetParent(referenceFighterCounter.transform.parent, false);
                        fighterCounterInstance.Initialize(fighterClassRestriction);
                        fighterCounterInstances.Add(fighterCounterInstance);
                    }
                }
            } 
        }      

        // When every restricted class has a positive quantity, the quantity texts of all clones
        // are hidden.
        if (!atLeastOneFighterWithoutQuantity)
        {
            for (int index = 0; index < fighterCounterInstances.Count; ++index)
            {
                fighterCounterInstances[index].quantityText.gameObject.SetActive(false);
            }
        }

        fighterCounterInstances.Clear();
        // Moved first after the loop, so the all-class counter sits ahead of every clone, e.g.
        // ALL, B, A, and so on.
        fighterCounterForAll.transform.SetAsFirstSibling();
        referenceFighterCounter.gameObject.SetActive(false);
    }


    #endregion

    public void ShowError()
    {
        // Hides both the counters and rounds displays so the error message takes their place.
        gladiatorsCountersGameObject.gameObject.SetActive(false);
        roundsNumberGameObject.gameObject.SetActive(false);
        errorMsg.gameObject.SetActive(true);
    }

}
