/*
 * Holds the table object; the one-argument GetReward forwards to the two-argument form with
 * RandomItemOptions.DEFAULT.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class RandomReward
{
    public GameObject table;
}

partial class RandomReward
{
    public RewardCollectionMonobehavior GetReward(int _lootMetaLevel)
    {
        return GetReward(_lootMetaLevel, RandomItemOptions.DEFAULT);
    }
}
