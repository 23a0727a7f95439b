/*
 * Constructors for RewardCollection; the empty one sets nothing and the other sets only
 * rewardType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class RewardCollection
{
    public RewardCollection()
    {
    }
    
    public RewardCollection(RewardSO _rewardType)
    {
        rewardType = _rewardType;
    }
}
