/*
 * Asset holding a list of rewards and handing out one of them uniformly at random.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class RewardGroupSO : ScriptableObject
{
    public RewardSO[] rewards;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public RewardSO GetRandom()
    {
        return rewards[Random.Range(0, rewards.Length)];
    }
}
