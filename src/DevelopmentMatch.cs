/*
 * Development match with a fixed name and a power scaled from basePower.
 */
using UnityEngine;

public class DevelopmentMatch : BaseMatch
{
	public int basePower;

	public int fixedSeed;
	public int randomSeed;

	public override string GetName()
	{
		// Every development match shares this name.
		const string vResult = "developmentId";
		return vResult;
	}

	public override string GetResourcesFolder()
	{
		string vResult = "Matches" + "/" + "DevelopmentMatches" + "/" + name;
		return vResult;
	}

	public override void DoSaveGameOperationsBeforeExit(MatchResult _result)
    {}

    public override bool IsAlreadyPlayed(MatchDifficulties _difficulty)
    {
	    return false;
    }

    /// <summary>
    /// Rounds basePower times the difficulty multiplier, so 10 at 1.3 gives 13.
    /// </summary>
    public override int GetTotalPower(MatchDifficulties _difficulty)
	{
		return Mathf.RoundToInt(basePower * MatchsFactory.Instance.GetPowerMult(_difficulty));
    }

	public override int GetLootMetalevel(MatchSnapshot _snapshot)
	{
		return 0;
	}
}
