/*
 * Builds the end-of-match list of fighter rows by cloning a template row once per fighter in the
 * merged round results. Each row's fade sequence is appended, so the rows appear one after
 * another. Fighters on the local user's side of the last round are placed first, and the remaining
 * merged results follow. The scroll's own GameObject is switched on only when the returned
 * sequence starts playing.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class EndGameRoundsResultsScroll : MonoBehaviour
{
    public EndGameFighterInfoForRounds fighterInfoTemplate;

    public Sequence GetRoundFightersSequence(MatchResult _result)
    {
        Sequence finalSequence = DOTween.Sequence();
        finalSequence.OnStart(() =>
        {
            gameObject.SetActive(true);
        });

        // Clones copy the template's active state, so the template is enabled while cloning and
        // disabled again at the end.
        fighterInfoTemplate.gameObject.SetActive(true);

        var fighterResults =
            _result.GetMergeRoundsFighterResults(_result.matchSnapshot.playerInfo.id);

        Dictionary<string, Texture> generatedThumbnails = GetGeneratedFighterThumbnails();
        MatchResult.RoundResult lastRoundResult = _result.GetRoundResult(_result.roundResults.Count - 1);

        // This picks the local user's own side of the last round: the winners if the user won,
        // otherwise the losers.
        var winnerFightersResults = lastRoundResult.IAmTheWinner(GameFSM.userSaveGame.GetUserInfo().GetUserId(false)) ?
            lastRoundResult.winnerFightersResults : lastRoundResult.loserFighterResults;

        foreach (var fighterResult in winnerFightersResults)
        {
            var fighterId = fighterResult.Key;
            var dictionaryResult = fighterResults[fighterId];
            // Removing each fighter already placed keeps the second loop from adding a second row
            // for it.
            fighterResults.Remove(fighterId);
            GenerateFighterInfoForRound(finalSequence, _result, dictionaryResult, generatedThumbnails);
        }

        foreach (var fighterResult in fighterResults)
        {
            GenerateFighterInfoForRound(finalSequence, _result, fighterResult.Value, generatedThumbnails);
        }

        fighterInfoTemplate.gameObject.SetActive(false);
        return finalSequence;
    }

    private void GenerateFighterInfoForRound(Sequence _sequence, MatchResult _matchResult, MatchResult.FighterResult _fighterResult, Dictionary<string, Texture> _thumbnails)
    {
        // Clones are parented beside the template so they share its layout container.
        var xpAndHealthLabel = Instantiate(fighterInfoTemplate, fighterInfoTemplate.transform.parent);            
        // Fighter data is looked up from the local player's info by the result's fighter id.
        FighterData fighterData = _matchResult.matchSnapshot.playerInfo.GetFighter(_fighterResult.fighterId);
        Sequence fighterInfoSequence = xpAndHealthLabel.Initialize(_fighterResult, fighterData);
        _sequence.Append(fighterInfoSequence);
    }

    private Dictionary<string, Texture> GetGeneratedFighterThumbnails()
    {
        var generatedThumbnails = new Dictionary<string, Texture>();

        foreach (var combatInfo in CombatFighterInfo.CombatFighterInfos)
        {
            // Each combat fighter's displayed thumbnail texture is stored under that fighter's key
            // in CombatFighterInfos.
            generatedThumbnails.Add(combatInfo.Key, combatInfo.Value.fighterThumbnail.rawImg.texture);
        }

        return generatedThumbnails;
    }
}
