/*
 * Ranking entry that carries a gladiator's fighter data alongside the base ranking data.
 */
using UnityEngine;

public class GFFRankingGladiatorData : GFFRankingData
{
    public FighterData gladiatorData;
}
