/*
 * A reward row: a title text, earned background and check objects, and its randomized rewards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventRewardsByCombat
{
    public GameObject m_earnedBg;

    public GameObject m_earnedCheck;

    public Text m_title;

    public GameOfferWindowContentRandomized m_rewards;
}
