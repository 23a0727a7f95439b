/*
 * Holds AchievementsNotificationBadge's private state: a Text, a GameObject, a FlagBehaviour and
 * the int m_readyToClaimAchievements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class AchievementsNotificationBadge
{
    private Text m_badgeText;
    private GameObject m_bagde;
    private FlagBehaviour m_flag;
    private int m_readyToClaimAchievements;
}
