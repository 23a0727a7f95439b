/*
 * Abstract base for ranking entries, carrying only a rank position.
 */
using UnityEngine;
using Newtonsoft.Json;

public abstract class GFFRankingData
{
    public int rankPos;    
}
