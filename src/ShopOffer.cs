/*
 * Serializable record of one shop offer: its chest reward, expiry date, in-app id and an expired
 * flag.
 */
using UnityEngine;
using System;

[Serializable]
public class ShopOffer
{
    #region VARIABLES
    /// <summary>
    /// Created by the field initializer, so a new offer starts with an empty chest reward rather
    /// than null.
    /// </summary>
    public global::ChestReward.ChestRewardInfo m_chestReward = new global::ChestReward.ChestRewardInfo();
    public DateTime m_expiredDate;
    public string m_inAppId;
    public bool m_isExpired;

    #endregion
}
