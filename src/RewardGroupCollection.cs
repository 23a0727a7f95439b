/*
 * Serializable pair of a RewardGroupSO and an integer quantity.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[System.Serializable]
public class RewardGroupCollection
{
    public RewardGroupSO types;
    public int quantity;
}
