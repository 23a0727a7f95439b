/*
 * Describes one campaign mission and ties it to saved campaign progress. Progress holds a record
 * keyed by campaign id, path id and match name, and that record stores a star count equal to the
 * highest difficulty index won plus one. IsAlreadyPlayed reads that count. The end-of-match save
 * step and HasFixedRewards both consult it, so trophies and fixed rewards come only from the first
 * win at a difficulty. Enemy power and loot metalevel come from per-difficulty arrays with
 * fallbacks, and CopyMission copies parsed data onto an existing mission.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

/*
Class representing a campaign match
*/
public partial class CampaignMatch : BaseMatch
{
    public string campaignId;
    /*
    * Information about the path this match belongs to and its index (order) within that path
    */
    public string pathId;
    public string missionTitleKey;

    /*
    * Enemies powers depending on the difficulty.
    * Different from the base power of a match used for the player.
    */
    public int[] powers;
    /// <summary>
    /// Indexed by difficulty like powers. GetLootMetalevel returns 0 when this is null or empty,
    /// and uses the last entry for any difficulty past the end.
    /// </summary>
    public int[] expectedMetalevels;
    /*
    * Only for statistical purposes
    * it shows current progress level of the player in the campaign
    */
    public int totalMissionIndex;

    /*
        *The maximum level that a match can have in that progress level
        *to avoid making it too difficult for that progress level
        */
    [TooltipAttribute("It's the maximum level that a match can have to avoid making it too difficult")]
    [HideInInspector]
    public float maxFighterPower = 0;

    /// <summary>
    /// Splits the name on both '_' and '-', drops empty pieces and parses the fourth piece:
    /// "Camp_A_3-7" gives Camp, A, 3, 7 and returns 7. Names without '_' return 0. Names with '_'
    /// need at least four pieces and a numeric fourth piece, or the getter throws.
    /// </summary>
    public int MissionIndex
    {
        get
        {
            if (GetName().Contains("_"))
            {
                string[] vPartsOfTheName = GetName().Split(new[]
                { "_", "-" }, StringSplitOptions.RemoveEmptyEntries);
                string vString = vPartsOfTheName[3];
                return int.Parse(vString);
            }
            return 0;
        }
        private set
        {
        }
    }

    /// <summary>
    /// Uses the same split as MissionIndex but takes the third piece, so "Camp_A_3-7" returns 3.
    /// </summary>
    public int PathIndex
    {
        get
        {
            if (GetName().Contains("_"))
            {
                return int.Parse(GetName().Split(new[]
                { "_", "-" }, StringSplitOptions.RemoveEmptyEntries)[2]); // "CampaignMatch_0_2" returns 2
            }
            return 0;
        }
        private set
        {
        }
    }

    public override string GetName()
    {
        return name;
    }

    public override string GetResourcesFolder()
    {
        // The name is used twice, so a mission named M1 loads from
        // "Matches/CampaignMatches/M1/M1".
        string vResult = string.Format("Matches/CampaignMatches/{0}/{1}", name, name);
        return vResult;
    }

    public override void DoSavegameOperationsWhenMatchEnds(MatchResult _result)
    {
        base.DoSavegameOperationsWhenMatchEnds(_result);

        // The base save step has already run, even for a null result; only the campaign-specific
        // steps below are skipped.
        if (_result == null)
        {
            return;
        }

        if (_result.IAmTheWinner())
        {
            // Add the trophy IF THE MISSION was not already beaten
            if (!IsAlreadyPlayed(_result.matchSnapshot.difficulty))
            {
                AchievementCampaingMission.AddCampaingCombat(pathId, 1);
            }

            // The stars are raised only after the IsAlreadyPlayed check above. In the other order,
            // the difficulty just won would already read as played and no trophy would be added.
            GameProgress.CampaignResultData vData = GameFSM.gameData.progress.CreateOrGetCampaignResult(campaignId, pathId, GetName());
            if (vData != null)
            {
                // Stars keep the highest difficulty won plus one and never drop. With 2 stars, a
                // win at difficulty 0 keeps 2, and a win at difficulty 2 gives 3.
                GameFSM.gameData.progress.SetCampaignResultStars(campaignId, pathId, GetName(), Mathf.Max(vData.stars, (int)_result.matchSnapshot.difficulty + 1));
            }
        }
    }

    public override void DoSaveGameOperationsBeforeExit(MatchResult _result)
    {
        if (_result == null)
        {
            return;
        }
    }

    public GameProgress.CampaignResultData GetResultsData()
    {
        // Returns whatever progress holds for this mission. IsAlreadyPlayed treats a null record
        // as never played.
        GameProgress.CampaignResultData vData = GameFSM.gameData.progress.GetCampaignResult(campaignId, pathId, GetName());
        return vData;
    }

    /// <summary>
    /// Overwrites the existing mission with the parsed values, so powers and costsArray must be
    /// non-null on the parsed mission. Those two get new arrays, but expectedMetalevels is assigned
    /// directly, so both missions then share the same int array.
    /// </summary>
    public static void CopyMission(CampaignMatch _parsedMission, CampaignMatch _existingMission)
    {
        _existingMission.powers = new int[_parsedMission.powers.Length];
        Array.Copy(_parsedMission.powers, _existingMission.powers, _parsedMission.powers.Length);

        _existingMission.campaignId = _parsedMission.campaignId;
        _existingMission.pathId = _parsedMission.pathId;
        _existingMission.costsArray = new CostsArray[_parsedMission.costsArray.Length];
        Array.Copy(_parsedMission.costsArray, _existingMission.costsArray, _parsedMission.costsArray.Length);

        _existingMission.fixedRewards = _parsedMission.fixedRewards;
        _existingMission.missionTitleKey = _parsedMission.missionTitleKey;
        _existingMission.mode = _parsedMission.mode;
        _existingMission.name = _parsedMission.name;
        _existingMission.randomRewards = _parsedMission.randomRewards;
        _existingMission.scene = _parsedMission.scene;
        _existingMission.type = _parsedMission.type;
        _existingMission.expectedMetalevels = _parsedMission.expectedMetalevels;
        _existingMission.multiChestsRewardProbability = _parsedMission.multiChestsRewardProbability;

        _existingMission.maxFighterPower = _parsedMission.maxFighterPower;
        _existingMission.totalMissionIndex = _parsedMission.totalMissionIndex;

        _existingMission.combatModeSO = _parsedMission.combatModeSO;
        // The mode was copied above, so this branch follows the parsed mission's mode. Only the
        // presets named here are transferred, and any other mode transfers none.
        if (_existingMission.mode == MatchMode.DEFAULT)
        {
            DefaultCombatMode vExistingMissionDefaultMode = _existingMission.GetCombatModeSO<DefaultCombatMode>();
            DefaultCombatMode vParsedMissionDefaultMode = _parsedMission.GetCombatModeSO<DefaultCombatMode>();

            vExistingMissionDefaultMode.trapsPreset = vParsedMissionDefaultMode.trapsPreset;
            vExistingMissionDefaultMode.enemiesPreset = vParsedMissionDefaultMode.enemiesPreset;
        }
        else if (_existingMission.mode == MatchMode.ROUNDS)
        {
            RoundsCombatMode vExistingRoundsMode = _existingMission.GetCombatModeSO<RoundsCombatMode>();
            RoundsCombatMode vParsedRoundsMode = _parsedMission.GetCombatModeSO<RoundsCombatMode>();
            vExistingRoundsMode.trapsPresets = vParsedRoundsMode.trapsPresets;
        }
    }

    public override bool IsAlreadyPlayed(MatchDifficulties _difficulty)
    {
        bool v = false;
        GameProgress.CampaignResultData vData = GameFSM.gameData.progress.GetCampaignResult(campaignId, pathId, GetName());
        if (vData != null)
        {
            // A win at a higher difficulty counts lower ones as played: 3 stars make difficulties
            // 0, 1 and 2 played. When there is no record, the result stays false.
            v = ((int)_difficulty) + 1 <= vData.stars;
        }
        return v;
    }

    public override int GetTotalPower(MatchDifficulties _difficulty)
    {
        int vResult = 0;
        // Falls back to the factory multiplier when powers is missing or too short for the
        // difficulty. For example, a multiplier of 1.5 gives floor(15.0) = 15.
        if (powers == null || ((int)_difficulty) >= powers.Length || powers == null)
        {
            float vPowerMult = MatchsFactory.Instance.GetPowerMult(_difficulty);
            vResult = Mathf.FloorToInt(10 * vPowerMult);
        }
        else
        {
            vResult = powers[(int)_difficulty];
        }
        return vResult;
    }

    public override int GetLootMetalevel(MatchSnapshot _snapshot)
    {
        MatchDifficulties vDifficulty = _snapshot.difficulty;
        int vResult = 0;
        // A null array also gives 0.
        if (expectedMetalevels != null)
        {
            if (expectedMetalevels.Length == 0)
            {
                vResult = 0;
            }
            else if (((int) vDifficulty) >= expectedMetalevels.Length)
            {
                // Difficulties past the end reuse the last entry, so [5, 8] at difficulty 3 gives
                // 8.
                vResult = expectedMetalevels[expectedMetalevels.Length - 1];
            }
            else
            {
                vResult = expectedMetalevels[(int) vDifficulty];
            }
        }
        return vResult;
    }

    public override bool HasFixedRewards(MatchDifficulties _difficulty)
    {
        // Fixed rewards are offered only until the mission is won at this difficulty. Replays at a
        // beaten difficulty return false even when the base allows fixed rewards.
        bool vHasFixedRewards = base.HasFixedRewards(_difficulty);
        if (vHasFixedRewards)
        {
            bool vIsAlreadyPlayed = IsAlreadyPlayed(_difficulty);
            return !vIsAlreadyPlayed;
        }
        else
        {
            return false;
        }
    }
}
